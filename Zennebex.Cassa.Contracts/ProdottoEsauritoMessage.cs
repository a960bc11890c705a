/*
 * One message holds an Id string array, and the other has no members.
 */
namespace Zennebex.Cassa.Contracts
{
    public class ProdottoEsauritoMessage
    {
        public string[] Id { get; set; }
    }

    public class ProdottoRegistratoMessage
    {
    }
}
