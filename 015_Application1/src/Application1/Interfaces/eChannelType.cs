/*
 * Selects either the quality part or the value part of a channel.
 */
namespace Siemens.Energy.Siguard.Engineer.Domain.Services
{
    public enum eChannelSubValueType { Quality, Value };
}
