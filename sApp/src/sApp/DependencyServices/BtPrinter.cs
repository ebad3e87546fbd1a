/*
 * Carries a printer's Name and Address as two plain text properties.
 */
namespace sApp.DependencyServices
{
    public class BtPrinter
    {
        public string Name { get; set; }
        public string Address { get; set; }
    }
}
