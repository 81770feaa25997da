/*
 * Keeps open connection objects together with the descriptor they were opened for, so a caller can
 * reuse an existing connection instead of opening another. ConnectionContainerList.Get scans for a
 * container whose connection type name and descriptor fields match, refreshes that container's
 * last-access time and returns it. Add wraps a new connection together with its close callback.
 * LetzterAbruf reports how long a container has gone unused, and Close runs the callback it was
 * built with.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Channels;

namespace garsavan.Basics.Core.JobService
{
    public class ConnectionContainer : IEquatable<ConnectionContainer>
    {
        private DateTime _letzterAbruf;

        internal ConnectionDescriptor ConnectionDescriptor { get; }

        public object Connection { get; set; }
        internal string ConnectionType { get; set; }

        private event Action CloseInternal;

        /// <summary>
        /// Throws NullReferenceException when connection is null, because its runtime type name is
        /// read at once. ConnectionType is taken only here, so assigning another object to
        /// Connection later keeps the first type's name.
        /// </summary>
        public ConnectionContainer(ConnectionDescriptor connectionDescriptor, object connection, Action close)
        {
            ConnectionDescriptor = connectionDescriptor;
            Connection = connection;
            ConnectionType = connection.GetType().FullName;
            _letzterAbruf = DateTime.Now;
            CloseInternal += close;
        }

        /// <summary>
        /// Time since creation or the last Get, e.g. set at 10:00:00 and called at 10:05:30 gives
        /// 00:05:30.
        /// </summary>
        public TimeSpan LetzterAbruf()
        {
            return DateTime.Now - _letzterAbruf;
        }

        internal void UpdateLetzterAbruf()
        {
            _letzterAbruf = DateTime.Now;
        }

        /// <summary>
        /// Runs only the delegate passed to the constructor; if that was null, nothing happens.
        /// </summary>
        public void Close()
        {
            CloseInternal?.Invoke();
        }

        /// <summary>
        /// Two containers match when the connection type name and Address, Bindingname, Database,
        /// Mandant, Token and User agree; Binding, Password and Kennung are not compared.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (!(obj is ConnectionContainer c))
            {
                return false;
            }

            return ConnectionType == c.ConnectionType &&
                   ConnectionDescriptor.Address == c.ConnectionDescriptor.Address &&
                   ConnectionDescriptor.Bindingname == c.ConnectionDescriptor.Bindingname &&
                   ConnectionDescriptor.Database == c.ConnectionDescriptor.Database &&
                   ConnectionDescriptor.Mandant == c.ConnectionDescriptor.Mandant &&
                   ConnectionDescriptor.Token == c.ConnectionDescriptor.Token &&
                   ConnectionDescriptor.User == c.ConnectionDescriptor.User;
        }

        public bool Equals(ConnectionContainer c)
        {
            if (c == null)
            {
                return false;
            }

            return ConnectionType == c.ConnectionType &&
                   ConnectionDescriptor.Address == c.ConnectionDescriptor.Address &&
                   ConnectionDescriptor.Bindingname == c.ConnectionDescriptor.Bindingname &&
                   ConnectionDescriptor.Database == c.ConnectionDescriptor.Database &&
                   ConnectionDescriptor.Mandant == c.ConnectionDescriptor.Mandant &&
                   ConnectionDescriptor.Token == c.ConnectionDescriptor.Token &&
                   ConnectionDescriptor.User == c.ConnectionDescriptor.User;
        }

        /// <summary>
        /// Tests a descriptor and type directly without building a container, using
        /// connectionType.FullName against the stored name.
        /// </summary>
        public bool Equals(ConnectionDescriptor c, Type connectionType)
        {
            if (c == null)
            {
                return false;
            }

            return ConnectionType == connectionType.FullName &&
                   ConnectionDescriptor.Address == c.Address &&
                   ConnectionDescriptor.Bindingname == c.Bindingname &&
                   ConnectionDescriptor.Database == c.Database &&
                   ConnectionDescriptor.Mandant == c.Mandant &&
                   ConnectionDescriptor.Token == c.Token &&
                   ConnectionDescriptor.User == c.User;
        }

        /// <summary>
        /// XORs the six compared descriptor fields, with a null string counting as 0; leaving out
        /// ConnectionType still gives equal containers equal hashes.
        /// </summary>
        public override int GetHashCode()
        {
            return (ConnectionDescriptor.Address?.GetHashCode() ?? 0) ^
                   (ConnectionDescriptor.Bindingname?.GetHashCode() ?? 0) ^
                   (ConnectionDescriptor.Database?.GetHashCode() ?? 0) ^
                   ConnectionDescriptor.Mandant.GetHashCode() ^
                   (ConnectionDescriptor.Token?.GetHashCode() ?? 0) ^
                   (ConnectionDescriptor.User?.GetHashCode() ?? 0);
        }
    }

    public class ConnectionContainerList : List<ConnectionContainer>
    {
        /// <summary>
        /// Linear search that returns the first match and marks it as just used; null when nothing
        /// matches, leaving the caller to create one and Add it.
        /// </summary>
        public ConnectionContainer Get(ConnectionDescriptor connectionDescriptor, Type connectionType)
        {
            foreach (var container in this)
            {
                if (container.Equals(connectionDescriptor, connectionType))
                {
                    container.UpdateLetzterAbruf();
                    return container;
                }
            }
            return null;
        }

        public void Add(ConnectionDescriptor connectionDescriptor, object connection, Action close)
        {
            base.Add(new ConnectionContainer(connectionDescriptor, connection, close));
        }
    }
}
