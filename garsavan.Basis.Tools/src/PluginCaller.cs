/*
 * COM-visible entry point that calls a method chosen at run time. The host passes a client and a
 * parameter bag whose PluginLibrary, PluginClass and PluginMethod values name an assembly in this
 * assembly's own folder, a type in it, and a public method on that type. The type is created
 * through its parameterless constructor, and the method receives the unwrapped client and bag as
 * its two arguments. Failures are logged, written to the application error log and shown in a
 * message box instead of being thrown back to the caller.
 */
using garsavan.Basics.Core.Helpers;
using Sagede.OfficeLine.Engine;
using Sagede.OfficeLine.Shared;
using System;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace garsavan.Basis.Tools
{
    using garsavan.Logging;

    [Guid("BD35F44E-037F-473C-8604-3F027F8D09F9")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    public class PluginCaller : IPluginCaller
    {
        public void Execute(Sagede.OfficeLine.Interop90.Mandant interopmandant, 
                            Sagede.OfficeLine.Interop90.ParameterBag interopbag)
        {
            // These are declared outside the try so the catch can name the plugin in its message.
            // They stay null if reading the bag failed.
            string pluginLibrary = null;
            string pluginClass = null;
            string pluginMethod = null;

            try
            {
                Log.Verbose("Beginn PluginCaller.Execute");
                // Converting Parameters:
                Mandant mandant = interopmandant.GetRealObject;
                ParameterBag bag = interopbag.GetRealObject;

                pluginLibrary = bag.StringValues["PluginLibrary"];
                pluginClass = bag.StringValues["PluginClass"];
                pluginMethod = bag.StringValues["PluginMethod"];

                Log.Verbose("PluginCaller.Execute Bag Parameter Read: " +
                           "pluginLibrary=" + pluginLibrary +
                           "|pluginClass=" + pluginClass +
                           "|pluginMethod=" + pluginMethod);

                // Get App path:
               string currentLocation =  System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

                Log.Verbose("PluginCaller.Execute Assembly.GetExecutingAssembly.Location read as: '" +
                    currentLocation + "'");


                // Load Plugin:
                Assembly assembly = Assembly.LoadFrom(currentLocation + "\\" + pluginLibrary);

                // Instantiate Class:
                Type classType = assembly.GetType(pluginClass);
                // If the class is not found, GetType returns null and this call throws, which
                // lands in the catch below.
                object instance = Activator.CreateInstance(classType);

                // Get Method:
                MethodInfo executeMethode = classType.GetMethod(pluginMethod);

                Log.Verbose("PluginCaller.Execute Assembly Load and Instantiation successfull on Bag Paramerters");

                // Execute:
                object[] methodParams = new object[2];
                methodParams[0] = mandant;
                methodParams[1] = bag;

                Log.Verbose("PluginCaller.Execute Assembly Calling Method");
                // A method name that does not exist gives null here, and the call is skipped
                // without any message. Example: PluginClass garsavan.Basis.Tools.AppDesignerCall
                // with PluginMethod News ends in News(mandant, bag).
                executeMethode?.Invoke(instance, methodParams);
            }
            catch (Exception ex)
            {
                try
                {
                    var message = garsavan.Basics.Core.Helpers.ErrorHelper.Message("Fehler beim Aufruf eines Plugins!\r\n" +
                                                           "Plugin: " + pluginLibrary + "\r\n" +
                                                           "Aufruf: " + pluginClass + "." + pluginMethod, ex);
                    Log.Error(message, ex);
                    garsavan.Basics.Core.Helpers.LogHelper.WriteAppError(message);
                    MessageBox.Show(message);
                }
                catch
                {
                }
            }
        }
    }
}
