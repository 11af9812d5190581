/*
 * Generic base for fluent test builders of Component subtypes, where TBuilder is the concrete
 * builder. Each With method sets one property on a single shared instance and returns the derived
 * type for chaining. The constructor fills defaults first. Derived constructors run afterwards, so
 * their presets, such as a component type, add to or override these defaults.
 */
using Ixdalin.Mobile.Sdk.Core.Models;
using System;
using System.Text;

namespace Ixdalin.Mobile.Core.Testing.Builders
{
    /// <summary>
    /// Base builder object for creating mock components
    /// </summary>
    public abstract class AbstractComponentBuilder<T,TBuilder> where T : Component, new() where TBuilder : AbstractComponentBuilder<T,TBuilder>
    {
        /// <summary>
        /// One fresh Guid feeds three defaults so Id, Name and SerialNumber agree: a Guid g gives
        /// Name g.ToString() and SerialNumber "S-" followed by the same text. Position defaults to
        /// 1.
        /// </summary>
        protected AbstractComponentBuilder()
        {
            var guid = Guid.NewGuid();
            WithId(guid);
            WithName(guid.ToString());
            WithSerialNumber($"S-{guid}");
            WithMacAddress(GenerateMacAddress());
            WithPosition(1);
        }

        public TBuilder WithId(Guid id)
        {
            BuilderObject.Id = id;
            return This;
        }

        public TBuilder WithName(string name)
        {
            BuilderObject.Name = name;
            return This;
        }

        public TBuilder WithSerialNumber(string serialNumber)
        {
            BuilderObject.SerialNumber = serialNumber;
            return This;
        }

        public TBuilder WithComponentType(ComponentType componentType)
        {
            BuilderObject.ComponentType = componentType;
            return This;
        }

        public TBuilder WithComponentSubType(ComponentSubType componentSubType)
        {
            BuilderObject.ComponentSubType = componentSubType;
            return This;
        }

        public TBuilder WithLocked(bool locked)
        {
            BuilderObject.IsLocked = locked;
            return This;
        }

        public TBuilder WithPosition(int position)
        {
            BuilderObject.Position = position;
            return This;
        }

        public TBuilder WithMacAddress(string macAddress)
        {
            BuilderObject.MacAddress = macAddress;
            return This;
        }

        public TBuilder WithComponentActionType(ComponentActionType componentActionType)
        {
            BuilderObject.ComponentActionType = componentActionType;
            return This;
        }

        public TBuilder WithCurrentState(int currentState)
        {
            BuilderObject.CurrentState = currentState;
            return This;
        }

        /// <summary>
        /// Returns the same instance every time, so With calls made after Build also change the
        /// object already returned.
        /// </summary>
        public T Build()
        {
            return BuilderObject;
        }

        private string GenerateMacAddress()
        {
            // Starts with "11", then appends a colon and two letters from GetRandomWord five
            // times, giving 2 + 5 × 3 = 17 characters, which matches the capacity.
            var sb = new StringBuilder("11", 17);

            //6 Bytes should be 17 chars, but isstarting with 11 so 15 left.
            for (var i = 0; i < 5; i++)
            {
                sb.Append( ":" + TestDataBuilder.GetRandomWord(2));
            }
            return sb.ToString();
        }

        /// <summary>
        /// Field initializers run before any constructor body, so this object already exists when
        /// the base constructor's With calls use it.
        /// </summary>
        protected T BuilderObject = new T();
        protected abstract TBuilder This { get; }
    }
}
