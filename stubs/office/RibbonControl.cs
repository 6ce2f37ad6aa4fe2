// Stand-in for the Office object library (office.dll): the control object Office hands to ribbon callbacks.
namespace Microsoft.Office.Core
{
    using System;
    using System.Runtime.Remoting.Messaging;
    using System.Runtime.Remoting.Proxies;

    public sealed class RibbonControl : IRibbonControl
    {
        public RibbonControl(string id)
        {
            Id = id;
        }

        public string Id { get; private set; }

        /// <summary>
        /// The control as the add-in's own copy of IRibbonControl, for an add-in that embeds the
        /// interface (Office's COM objects match such copies by GUID; Mono does not, so a proxy of
        /// that very interface is handed instead).
        /// </summary>
        public static object For(string id, Type embeddedInterface)
        {
            return new Proxy(embeddedInterface, id).GetTransparentProxy();
        }

        private sealed class Proxy : RealProxy
        {
            private readonly string id;

            public Proxy(Type type, string id) : base(type)
            {
                this.id = id;
            }

            public override IMessage Invoke(IMessage msg)
            {
                var call = (IMethodCallMessage)msg;
                object result = call.MethodName == "get_Id" ? id : null;
                return new ReturnMessage(result, null, 0, call.LogicalCallContext, call);
            }
        }
    }
}
