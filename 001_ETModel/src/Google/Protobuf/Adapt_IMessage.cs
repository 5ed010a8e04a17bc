using ILRuntime.Runtime.Enviorment;
using ILRuntime.Runtime.Intepreter;

namespace Google.Protobuf
{
    /// <summary>
    /// Lets a message object of the hot-update code stand where compiled code expects a message.
    /// </summary>
    public class Adapt_IMessage
    {
        public class Adaptor : CrossBindingAdaptorType
        {
            public Adaptor(ILTypeInstance instance)
            {
                this.ILInstance = instance;
            }

            public ILTypeInstance ILInstance { get; }
        }
    }
}
