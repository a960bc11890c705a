/*
 * Treats two ImpastoRigaVendita items as equal when their IdImpasto values match; GetHashCode
 * throws on a null item or null IdImpasto.
 */
using System.Collections.Generic;

namespace Zennebex.Cassa.Domain
{
    public class ImpastoComparer : IEqualityComparer<ImpastoRigaVendita>
    {
        public bool Equals(ImpastoRigaVendita x, ImpastoRigaVendita y)
        {
            return x?.IdImpasto == y?.IdImpasto;
        }

        public int GetHashCode(ImpastoRigaVendita obj)
        {
            return obj.IdImpasto.GetHashCode();
        }
    }
}
