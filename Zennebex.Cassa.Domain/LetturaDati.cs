/*
 * Record of a string Id and a Data timestamp that defaults to construction time.
 */
using System;

namespace Zennebex.Cassa.Domain
{
    public class LetturaDati
    {
        public string Id { get; set; }

        public DateTime Data { get; set; } = DateTime.Now;
    }
}
