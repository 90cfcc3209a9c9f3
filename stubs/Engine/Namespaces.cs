// Stands in for the maker's storage exceptions and for the client namespaces the engine imports.
using System;

namespace TorbeRo.Base.Exceptions
{
    public class StorageException : Exception
    {
        public StorageException(string message) : base(message) { }
    }

    public class Status401Exception : StorageException { public Status401Exception(string message) : base(message) { } }

    public class Status403Exception : StorageException { public Status403Exception(string message) : base(message) { } }

    public class Status404Exception : StorageException { public Status404Exception(string message) : base(message) { } }

    public class Status500Exception : StorageException { public Status500Exception(string message) : base(message) { } }

    public class AccessDeniedException : Status403Exception { public AccessDeniedException(string message) : base(message) { } }

    public class InvalidAccessKeyIdException : Status403Exception { public InvalidAccessKeyIdException(string message) : base(message) { } }

    public class RequestTooSkewedException : Status403Exception { public RequestTooSkewedException(string message) : base(message) { } }

    public class SignatureDoesNotMatchException : Status403Exception { public SignatureDoesNotMatchException(string message) : base(message) { } }

    public class NotSignedUpException : Status403Exception { public NotSignedUpException(string message) : base(message) { } }

    public class InvalidBucketNameException : StorageException { public InvalidBucketNameException(string message) : base(message) { } }

    public class BucketNotEmptyException : StorageException { public BucketNotEmptyException(string message) : base(message) { } }
}

namespace TorbeRo.Base.StreamImpl { internal static class NamespaceMarker { } }
namespace TorbeRo.Base.Tools { internal static class NamespaceMarker { } }
namespace TorbeRo.Base.Helpers { internal static class NamespaceMarker { } }
namespace TorbeRo.Base.IO { internal static class NamespaceMarker { } }
namespace TorbeRo.Base.LocalFS { internal static class NamespaceMarker { } }
namespace TorbeRo.Base.S3 { internal static class NamespaceMarker { } }
namespace TorbeRo.Base.Providers.Azure.Model { internal static class NamespaceMarker { } }
namespace TorbeRo.Client.Security { internal static class NamespaceMarker { } }
namespace TorbeRo.ClientInterfaces { internal static class NamespaceMarker { } }
namespace TorbeRo.Drive.Providers { internal static class NamespaceMarker { } }
namespace TorbeRo.Drive.Providers.FTP { internal static class NamespaceMarker { } }
