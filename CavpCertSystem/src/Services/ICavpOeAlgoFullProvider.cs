/*
 * Source of the full algorithm list as raw JSON text, with a check that the list can be found.
 */
namespace CavpCertSystem.Services
{
    public interface ICavpOeAlgoFullProvider
    {
        public string ReadOeAlgoFullList();
        public bool ListExists();
    }
}
