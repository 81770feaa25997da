/*
 * Keeps connection containers and looks them up by descriptor fields and connection type, so that
 * a matching connection is reused rather than opened again.
 */
using System;
using System.Collections.Generic;

namespace garsavan.Basics.Core
{
    public class ConnectionContainerList : List<ConnectionContainer>
    {
        /// <summary>
        /// Linear scan; the first match has its retrieval time refreshed before being returned, and
        /// null means none matched.
        /// </summary>
        public ConnectionContainer Get(ConnectionDescriptor connectionDescriptor, Type connectionType)
        {
            foreach (var element in this)
            {
                if (element.Equals(connectionDescriptor, connectionType))
                {
                    element.UpdateLetzterAbruf();
                    return element;
                }
            }
            return null;
        }

        public void Add(ConnectionDescriptor connectionDescriptor, Object connection, Action close)
        {
            this.Add(new ConnectionContainer(connectionDescriptor, connection, close));
        }
    }
}
