/*
 * Reports the reader's line and position; HasLineInfo says whether those numbers are meaningful.
 */
namespace Newtonsoft.Json
{
    public interface IJsonLineInfo
    {
        bool HasLineInfo();
        int LineNumber { get; }
        int LinePosition { get; }
    }
}
