/*
 * A command whose type is always NOP; its constructor takes the session id from the encryption
 * context's remote path.
 */
using TorbeRo.Drive.Tasks;
using TorbeRo.Client.Command;

namespace TorbeRo.Drive.Tasks
{
    [System.Reflection.Obfuscation]
    public class FakeCommand : CommandBase
    {
        public FakeCommand(EncryptionContext parameters)
            : base(parameters)
        {

            this.SetSessionId(parameters.GetRemotePath());
        }

        public override CommandType CommandType
        {
            get
            {
                return CommandType.NOP;
            }
        }
    }
}
