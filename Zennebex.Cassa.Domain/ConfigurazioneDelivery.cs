/*
 * Configuration record of preparation and delivery times, distance, charge, discount, notification
 * and printing settings, keyed by IdNegozio.
 */
using System;

namespace Zennebex.Cassa.Domain
{
    public class ConfigurazioneDelivery
    {
        /// <summary>
        /// Derived from IdNegozio, falling back to the literal default when IdNegozio is null or
        /// blank, so "  " gives default; the private empty setter discards any assignment.
        /// </summary>
        public string Id
        {
            get
            {
                if(!String.IsNullOrWhiteSpace(IdNegozio))
                    return IdNegozio;
                return "default";
            }
            private set { }
        }

        public int MinutiPreparazione { get; set; }

        public int MinutiConsegna { get; set; }

        public int DistanzaConsegna { get; set; }

        public decimal SpeseConsegna { get; set; }

        public bool Asporto { get; set; }

        public bool Domicilio { get; set; }

        public bool NotificaEmailCliente { get; set; }

        public bool StampaAutomaticaOrdini { get; set; }

        public string EmailRicezioneOrdini { get; set; }

        public int ScontoPercentuale { get; set; }
        public string IdNegozio { get; set; }
        public int CopieNonFiscale { get; set; } = 1;
    }
}
