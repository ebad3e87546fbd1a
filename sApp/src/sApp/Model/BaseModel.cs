namespace sApp.Model
{
    /// <summary>
    /// Base of the records kept in the phone's SQLite database.
    /// </summary>
    public class BaseModel
    {
    }
}
