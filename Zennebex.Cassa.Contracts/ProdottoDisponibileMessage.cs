/*
 * A message whose only member is an Id string array with no default value.
 */
namespace Zennebex.Cassa.Contracts
{
    public class ProdottoDisponibileMessage
    {
        public string[] Id { get; set; }
    }
}
