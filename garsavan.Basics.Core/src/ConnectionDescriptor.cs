/*
 * Describes where and as whom a connection is made; only Address, Bindingname, Database, User,
 * Token and Mandant decide whether two connections count as the same.
 */
using System;
using System.Security;
using System.ServiceModel.Channels;

namespace garsavan.Basics.Core
{
    public class ConnectionDescriptor
    {
        public String Address { get; set; }
        public String Bindingname { get; set; }
        public CustomBinding Binding { get; set; }
        public String Database { get; set; }
        public String User { get; set; }
        public SecureString Password { get; set; }
        public String Token { get; set; }
        public Int16 Mandant { get; set; }
        public String Kennung { get; set; }

    }
}
