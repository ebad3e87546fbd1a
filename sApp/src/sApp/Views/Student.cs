namespace sApp.Views
{
    /// <summary>
    /// HomePage keeps a list of Student (StudentList); nothing reads a member of it.
    /// </summary>
    public class Student
    {
    }
}
