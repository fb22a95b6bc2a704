/*
 * Names two agent kinds, Standard and Mobile, as plain enum values.
 */
namespace Consortium.Client.Core
{
    public enum AgentType
    {
        Standard,
        Mobile
    }
}
