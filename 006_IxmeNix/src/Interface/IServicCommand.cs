namespace IxmeNix.Interface
{
    /// <summary>
    /// One piece of work the service runs for a call; the result goes back to the caller as text.
    /// </summary>
    public interface IServicCommand
    {
        string Execute();
    }
}
