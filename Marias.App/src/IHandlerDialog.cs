namespace Marias.App
{
    /// <summary>
    /// A dialog control that DialogHelper shows over the table and waits on until HideRequest is
    /// set; Result holds the answer.
    /// </summary>
    public interface IHandlerDialog
    {
        bool HideRequest { get; set; }
        int Result { get; set; }
    }
}
