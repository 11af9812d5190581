using System;
using System.Linq;
using JsonSubTypes;
using Newtonsoft.Json;

namespace Ixdalin.DeviceCommunicator.Dto
{
    public static class JsonSerializerSettingsEx
    {
        /// <summary>
        /// Registers every concrete command and status of this assembly under its Discriminator, so a
        /// ComponentCommand or ComponentStatus is read back as the subtype that was written.
        /// </summary>
        public static JsonSerializerSettings ConfigurePolymorphism(this JsonSerializerSettings settings)
        {
            settings.Converters.Add(SubtypesOf<ComponentCommand>(c => c.Discriminator));
            settings.Converters.Add(SubtypesOf<ComponentStatus>(s => s.Discriminator));
            return settings;
        }

        private static JsonConverter SubtypesOf<T>(Func<T, string> discriminator)
        {
            var builder = JsonSubtypesConverterBuilder.Of(typeof(T), nameof(ComponentCommand.Discriminator));
            foreach (var type in typeof(T).Assembly.GetTypes().Where(t => typeof(T).IsAssignableFrom(t) && !t.IsAbstract && t.GetConstructor(Type.EmptyTypes) != null))
            {
                builder.RegisterSubtype(type, discriminator((T)Activator.CreateInstance(type)));
            }
            return builder.Build();
        }
    }
}
