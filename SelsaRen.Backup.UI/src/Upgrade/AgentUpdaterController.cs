using System;
using SelsaRen.Backup.AgentUpdater;
using SelsaRen.Backup.AgentUpdater.AgentUpdaterServiceReference;

namespace SelsaRen.Backup.UI.Upgrade
{
    /// <summary>
    /// The console's client of a machine's agent updater (002, net.tcp port 8088): is it there, and
    /// start or stop the agent service through it. A call that cannot reach the updater throws.
    /// </summary>
    public static class AgentUpdaterController
    {
        public static bool PingUpdater(string machineAddress)
        {
            return Call(machineAddress, client => client.Ping());
        }

        public static bool StartAgentService(string machineAddress)
        {
            return Call(machineAddress, client => client.StartAgentService());
        }

        public static bool StopAgentService(string machineAddress)
        {
            return Call(machineAddress, client => client.StopAgentService());
        }

        private static T Call<T>(string machineAddress, Func<AgentUpdaterClient, T> call)
        {
            var client = ServiceUtils.GetAgentUpdaterClient(machineAddress);
            try
            {
                return call(client);
            }
            finally
            {
                // Mono's net.tcp service holds a new session back while an earlier one stays open.
                client.Abort();
            }
        }
    }
}
