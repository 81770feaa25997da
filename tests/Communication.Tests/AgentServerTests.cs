/*
 * Hosts an AgentServer over its own net.tcp binding and URI on loopback and checks that the
 * ServiceUtils client can ping it; the host is closed in finally so its port is released even when
 * the ping fails.
 */
using System;
using System.ServiceModel;
using SelsaRen.Backup.Communication;
using SelsaRen.Backup.Communication.Utils;
using Xunit;

namespace Communication.Tests
{
    public class AgentServerTests
    {
        [Fact]
        public void AgentServerAnswersPingOverNetTcp()
        {
            // Hosted the way the agent service hosts it, on this machine's loopback address.
            var uri = AgentServer.GetUri("127.0.0.1");
            var host = new ServiceHost(new AgentServer(), new Uri(uri));
            host.AddServiceEndpoint(typeof(IAgent), AgentServer.GetTcpBinding(), uri);
            host.Description.Behaviors.Add(new ErrorHandler());
            host.Open();
            try
            {
                var client = ServiceUtils.GetAgentClient("127.0.0.1");
                Assert.True(client.Ping());
                client.Close();
            }
            finally
            {
                host.Close();
            }
        }
    }
}
