/*
 * Auto 0 reuses existing objects and creates new ones only when needed; Replace always creates new
 * ones.
 */
namespace Newtonsoft.Json
{
    public enum ObjectCreationHandling
    {
        Auto = 0,
        Reuse = 1,
        Replace = 2,
    }
}
