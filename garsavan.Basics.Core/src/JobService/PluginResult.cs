/*
 * Carries a plugin's outcome as a status with a result object or an error message, plus a
 * string-keyed parameter dictionary.
 */
using System.Collections.Generic;
using System.Linq;

namespace garsavan.Basics.Core.JobService
{
    public class PluginResult
    {
        public ResultStatus Status { get; set; }
        public object Result { get; set; }
        public string ErrorMessage { get; set; }

        public PluginResult()
        {

        }

        public PluginResult(ResultStatus status, object result, string errorMessage)
        {
            this.Status = status;
            this.Result = result;
            this.ErrorMessage = errorMessage;
        }

        /// <summary>
        /// This constructor marks the outcome Ok; the string one below marks it Error.
        /// </summary>
        public PluginResult(object result)
        {
            this.Result = result;
            this.Status = ResultStatus.Ok;
        }

        public PluginResult(string errorMessage)
        {
            this.ErrorMessage = errorMessage;
            this.Status = ResultStatus.Error;
        }
    }

    public class ParamList : Dictionary<string, object>
    {

        /// <summary>
        /// True when the key is present, compared as ordinal string equality.
        /// </summary>
        public bool Exists(string key)
        {
            return this.Keys.FirstOrDefault(x => x == key) != null;
        }
    }
}
