/*
 * Matches Ingrediente items by Id only, in line with Ingrediente's own hash; a null item passed to
 * Equals or GetHashCode throws.
 */
using System.Collections.Generic;

namespace Zennebex.Cassa.Domain
{
    public class IngredienteComparer : IEqualityComparer<Ingrediente>
    {
        public bool Equals(Ingrediente x, Ingrediente y)
        {
            return x.Id == y.Id;
        }

        public int GetHashCode(Ingrediente obj)
        {
            return obj.Id.GetHashCode();
        }
    }
}
