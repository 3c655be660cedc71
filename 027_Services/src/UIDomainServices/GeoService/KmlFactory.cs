/*
 * Declares KmlFactory as a public class with no members.
 */
using System.Xml.XPath;

namespace Siemens.Energy.Siguard.UI.Domain.Services
{
    public class KmlFactory
    {
    }
}
