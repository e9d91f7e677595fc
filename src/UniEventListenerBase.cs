/// <summary>
/// What every UniEvent listener is, whatever event type it listens to (UniEventListener&lt;T&gt;).
/// </summary>
public interface UniEventListenerBase
{
}
