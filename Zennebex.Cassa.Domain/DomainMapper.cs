/*
 * Copies objects two ways: a Newtonsoft.Json round trip that builds a new T, or a reflection pass
 * that writes matching property values into an existing object.
 */
using Newtonsoft.Json;
using System.Reflection;

namespace Zennebex.Cassa.Domain
{
    public static class DomainMapper
    {
        public static T Copy<T>(this object source) where T:class, new()
        {
            //Evitiamo errori quando proviamo a fare la copia di un oggetto null
            if (source == null)
                return null;

            // Replace makes the deserialiser build new instances for members T's constructor
            // already initialises, such as lists; Ignore drops loop-back references, which come
            // back as defaults.
            JsonSerializerSettings settings = new JsonSerializerSettings { ObjectCreationHandling = ObjectCreationHandling.Replace };
            var json = JsonConvert.SerializeObject(source, new JsonSerializerSettings { ReferenceLoopHandling = ReferenceLoopHandling.Ignore });
            return JsonConvert.DeserializeObject<T>(json, settings);
        }

        /// <summary>
        /// Shallow copy by property name: references end up shared, missing or read-only
        /// destination properties are skipped, and a type mismatch or null argument throws.
        /// </summary>
        public static void Copy(object source, object destination)
        {
            var sourceProperties = source.GetType().GetProperties();
            foreach (PropertyInfo prop in sourceProperties)
            {
                var destinationProp = destination.GetType().GetProperty(prop.Name);
                if (destinationProp != null && destinationProp.CanWrite)
                    destinationProp.SetValue(destination, prop.GetValue(source, null), null);
            }
        }
    }
}
