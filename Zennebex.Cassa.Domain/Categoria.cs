/*
 * Category node with an optional parent IdPadre and a SottoCategorie list, so categories can form
 * a tree.
 */
using System.Collections.Generic;

namespace Zennebex.Cassa.Domain
{
    public class Categoria
    {
        public Categoria()
        {
        }

        /// <summary>
        /// Sets only IdPadre; Abilitato still defaults to true and SottoCategorie to an empty list.
        /// </summary>
        public Categoria(string idPadre)
        {
            IdPadre = idPadre;
        }

        public string Id { get; set; }

        public string Nome { get; set; }

        public bool Abilitato { get; set; } = true;

        public string IdPadre { get; set; }

        public int Numero { get; set; }

        public List<Categoria> SottoCategorie { get; set; } = new List<Categoria>();
    }
}
