/*
 * Lets code read and replace an algorithm's id and display name without knowing its concrete type.
 */
namespace CavpCertSystem
{
    public interface IAlgoIdName
    {
        public Tuple<int, string> GetAlgoIdName();
        public void SetAlgoIdName(int newId, string newName);
        public int GetAlgoId();
        public string GetAlgoName();
    }
}
