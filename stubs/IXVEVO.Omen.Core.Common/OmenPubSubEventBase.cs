// Stand-in for the overlay host's core library: its publish/subscribe event base.
namespace IXVEVO.Omen.Core.Common.Events
{
    /// <summary>
    /// One shared instance per event type. The real library delivers published payloads to the
    /// overlay host's subscribers; the host is not part of this project, so Publish delivers
    /// nothing here.
    /// </summary>
    public abstract class OmenPubSubEventBase<TEvent, TPayload> where TEvent : OmenPubSubEventBase<TEvent, TPayload>, new()
    {
        public static TEvent Instance { get; } = new TEvent();

        public void Publish(TPayload payload)
        {
        }
    }
}
