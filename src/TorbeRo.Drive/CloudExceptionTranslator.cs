/*
 * Turns a raw exception into an ErrorFactory error by checking its type in order: authorization
 * and signing failures become a forbidden-operation error, and status 404, status 500, timeout and
 * two bucket cases each get their own error. Null input returns null, and anything unmatched goes
 * to ErrorMapper.Map.
 */
using System;

using TorbeRo.Base.Exceptions;

internal class CloudExceptionTranslator
{
  public static Exception Translate(Exception ex)
  {      
    if (ex == null)
      return null;
    if (ex is Status403Exception || ex is Status401Exception || ex is AccessDeniedException
      || ex is InvalidAccessKeyIdException || ex is RequestTooSkewedException || ex is SignatureDoesNotMatchException || ex is NotSignedUpException)
      return ErrorFactory.ForbiddenOperation();
    if (ex is Status404Exception)
      return ErrorFactory.FileNotFound();
    if (ex is Status500Exception)
      return ErrorFactory.TooManyCallsFailed();
    if (ex is System.TimeoutException)
      return ErrorFactory.Timeout();
    if (ex is InvalidBucketNameException)
      return ErrorFactory.InvalidContainerName();
    if (ex is BucketNotEmptyException)
      return ErrorFactory.ContainerNotEmpty();
    return ErrorMapper.Map(ex);
  }
}
