namespace garsavan.Basics.Core.BaseClasses
{
    public class Error
    {
        public string Message { get; }

        public Error(string message)
        {
            Message = message;
        }
    }

    /// <summary>
    /// Either the data of a successful call or the error of a failed one.
    /// </summary>
    public class Result<T>
    {
        public T Data { get; }
        public Error Error { get; }
        public bool Success => Error == null;

        public Result(T data)
        {
            Data = data;
        }

        public Result(Error error)
        {
            Error = error;
        }
    }
}
