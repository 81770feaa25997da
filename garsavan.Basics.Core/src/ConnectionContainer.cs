/*
 * Wraps one open connection object together with the descriptor it was opened from, a close
 * callback and the time it was last handed out. Equality compares the connection's runtime type
 * name plus Address, Bindingname, Database, Mandant, Token and User of the descriptor, so a list
 * can find an existing connection for the same target and credentials. Binding, Password and
 * Kennung play no part in it.
 */
using System;
using System.ServiceModel.Channels;
using System.ServiceModel;

namespace garsavan.Basics.Core
{
    public class ConnectionContainer
    {
        internal ConnectionDescriptor connectionDescriptor { get; set; }
        public Object connection { get; set; }
        internal String connectionType { get; set; }

        /// <summary>
        /// Local time of creation or of the last UpdateLetzterAbruf call; LetzterAbruf measures the
        /// elapsed time from it.
        /// </summary>
        DateTime letzterAbruf;

        /// <summary>
        /// Reads connection.GetType(), so connection must not be null; a null close adds no handler
        /// and leaves Close doing nothing.
        /// </summary>
        public ConnectionContainer(ConnectionDescriptor connectionDescriptor, Object connection, Action close)
        {
            this.connectionDescriptor = connectionDescriptor;
            this.connection = connection;
            this.connectionType = connection.GetType().FullName;
            this.letzterAbruf = DateTime.Now;
            this.close += close;
        }

        /// <summary>
        /// Holds the callback passed to the constructor; Close invokes it on each call, and the
        /// container itself is not removed from any list.
        /// </summary>
        private event Action close;

        /// <summary>
        /// Elapsed time since the last retrieval, e.g. last fetched at 10:00:00 and asked at
        /// 10:05:30 gives 00:05:30.
        /// </summary>
        public TimeSpan LetzterAbruf()
        {
            return DateTime.Now - this.letzterAbruf;
        }

        internal void UpdateLetzterAbruf()
        {
            this.letzterAbruf = DateTime.Now;
        }

        public void Close()
        {
            if (close != null) { close(); }
        }

        /// <summary>
        /// Applies the same field-by-field rule as Equals(ConnectionContainer); null or another
        /// type gives false.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null) { return false; }
            var c = obj as ConnectionContainer;
            if (c == null) { return false; }
            return connectionType == c.connectionType &&
                connectionDescriptor.Address == c.connectionDescriptor.Address &&
                connectionDescriptor.Bindingname == c.connectionDescriptor.Bindingname &&
                connectionDescriptor.Database == c.connectionDescriptor.Database &&
                connectionDescriptor.Mandant == c.connectionDescriptor.Mandant &&
                connectionDescriptor.Token == c.connectionDescriptor.Token &&
                connectionDescriptor.User == c.connectionDescriptor.User;
        }

        public Boolean Equals(ConnectionContainer c)
        {
            if (c == null) { return false; }
            return connectionType == c.connectionType &&
                connectionDescriptor.Address == c.connectionDescriptor.Address &&
                connectionDescriptor.Bindingname == c.connectionDescriptor.Bindingname &&
                connectionDescriptor.Database == c.connectionDescriptor.Database &&
                connectionDescriptor.Mandant == c.connectionDescriptor.Mandant &&
                connectionDescriptor.Token == c.connectionDescriptor.Token &&
                connectionDescriptor.User == c.connectionDescriptor.User;
        }

        /// <summary>
        /// Matches against a descriptor and a type before any container exists for them; the type
        /// is compared by FullName, so connectionType must not be null.
        /// </summary>
        public Boolean Equals(ConnectionDescriptor c, Type connectionType)
        {
            if (c == null) { return false; }
            return this.connectionType == connectionType.FullName &&
                connectionDescriptor.Address == c.Address &&
                connectionDescriptor.Bindingname == c.Bindingname &&
                connectionDescriptor.Database == c.Database &&
                connectionDescriptor.Mandant == c.Mandant &&
                connectionDescriptor.Token == c.Token &&
                connectionDescriptor.User == c.User;
        }

        /// <summary>
        /// XORs only the descriptor's string fields and Mandant, so equal containers share a hash
        /// and containers differing only in connection type collide; each string field must be
        /// non-null here.
        /// </summary>
        public override int GetHashCode()
        {
            return connectionDescriptor.Address.GetHashCode() ^
                connectionDescriptor.Bindingname.GetHashCode() ^
                connectionDescriptor.Database.GetHashCode() ^
                connectionDescriptor.Mandant.GetHashCode() ^
                connectionDescriptor.Token.GetHashCode() ^
                connectionDescriptor.User.GetHashCode();
        }

    }
}
