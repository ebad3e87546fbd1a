namespace sApp.Models
{
    /// <summary>
    /// The CurrentStatus a tag is given: 2 when it is taken into stock, 3 when it is lent out.
    /// </summary>
    public enum EnumTagStatus
    {
        InputCompleted = 2,
        Lend = 3,
    }
}
