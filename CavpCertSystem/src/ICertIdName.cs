/*
 * Lets code read and replace a certificate's validation id and name without knowing its concrete
 * type.
 */
namespace CavpCertSystem
{
    public interface ICertIdName
    {
        public Tuple<int, string> GetCertIdName();
        public void SetCertIdName(int newId, string newName);
        public int GetCertId();
        public string GetCertName();
    }
}
