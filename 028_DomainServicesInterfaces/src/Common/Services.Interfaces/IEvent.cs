/*
 * Read-only event descriptions: an event keyed by incidence and element type with two texts, and a
 * transition with its text.
 */
using Siemens.Energy.Siguard.UI.SSIManagedLibrary;

namespace Siemens.Energy.Siguard.UI.Domain.Services.Interfaces
{
 public interface IEvent
 {
  eEventIncidence IncidentKey {
   get;
  }
  eEventElement ElementType {
   get;
  }
  string Text {
   get;
  }
  string AddText {
   get;
  }
 }

 public interface IEventTransition
 {
  eEventTransition Transition {
   get;
  }
  string Text {
   get;
  }
 }
}
