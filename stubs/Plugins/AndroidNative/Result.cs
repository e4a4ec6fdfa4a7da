// Stand-in for the Android native plugin's SA.Common.Models.Result: the base of its service results.
namespace SA.Common.Models
{
    public class Result
    {
        public Result(bool succeeded, string message)
        {
            IsSucceeded = succeeded;
            Message = message;
        }

        public bool IsSucceeded { get; private set; }

        public string Message { get; private set; }
    }
}
