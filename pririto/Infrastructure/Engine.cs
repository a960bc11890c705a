using LiteDB;
using MemBus;

namespace Zennebex.Servizio.Infrastructure
{
    /// <summary>
    /// The app's local engine: the LiteDB store, the message bus and the device id.
    /// </summary>
    public sealed class Engine
    {
        public static Engine Instance { get; } = new Engine();

        private Engine()
        {
        }

        public LiteDatabase LiteDb { get; private set; }
        public IBus Bus { get; private set; }
        public string IdDevice { get; set; }

        /// <summary>
        /// Opens the store at DbSettings.Path and loads the stored client configuration into the
        /// session.
        /// </summary>
        public void Init()
        {
            LiteDb?.Dispose();
            LiteDb = new LiteDatabase(DbSettings.Path);
            Bus = new Bus();
            Sessione.Configurazione = LiteDb.GetCollection<ConfigurazioneClient>().FindOne(Query.All());
        }
    }

    public static class DbSettings
    {
        public static string Path { get; set; }
    }

    public static class Sessione
    {
        public static ConfigurazioneClient Configurazione { get; set; }
        public static Operatore Operatore { get; set; }
    }

    public class ConfigurazioneClient
    {
        /// <summary>
        /// Fixed key, so saving the settings replaces the one record.
        /// </summary>
        public string Id { get; private set; } = "configurazione";
        public string Ip { get; set; }
        public int Porta { get; set; }
        public bool UsaArrivi { get; set; }
    }

    public class Operatore
    {
        public int Id { get; set; }
        public string Nome { get; set; }
        public bool IsAdmin { get; set; }
    }

    public interface IDevice
    {
        string GetIdentifier();
    }
}
