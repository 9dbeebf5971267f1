/*
 * Gives the same get and set contract for the SecFun id and name, as a pair or one value at a
 * time.
 */
namespace CavpCertSystem
{
    public interface ISecFunIdName
    {
        public Tuple<int, string> GetSecFunIdName();
        public void SetSecFunIdName(int newId, string newName);
        public int GetSecFunId();
        public string GetSecFunName();
    }
}
