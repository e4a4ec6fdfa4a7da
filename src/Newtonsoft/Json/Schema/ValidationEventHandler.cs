/*
 * Handler signature for schema validation events, given the sender and validation event args.
 */
namespace Newtonsoft.Json.Schema
{
    public delegate void ValidationEventHandler(object sender, ValidationEventArgs e);
}
