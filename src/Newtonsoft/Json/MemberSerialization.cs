/*
 * OptOut serializes members unless they are excluded; OptIn serializes only explicitly marked
 * members.
 */
namespace Newtonsoft.Json
{
    public enum MemberSerialization
    {
        OptOut,
        OptIn
    }
}
