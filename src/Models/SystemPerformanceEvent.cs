/*
 * Declares a pub/sub event whose payload is an ObservableCollection of MenuItem objects.
 */
using IXVEVO.Omen.Core.Common.Events;
using System.Collections.ObjectModel;

namespace SystemVitals.Models
{

    internal sealed class SystemPerformanceEvent : OmenPubSubEventBase<SystemPerformanceEvent, ObservableCollection<MenuItem>>
    {
    }
}
