/*
 * Sets how a generated schema gets an ID when none is set: none, the type name, or the
 * assembly-qualified name.
 */
namespace Newtonsoft.Json.Schema
{
    public enum UndefinedSchemaIdHandling
    {
        None,
        UseTypeName,
        UseAssemblyQualifiedName
    }
}
