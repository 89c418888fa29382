// Stand-in for Unity's volume system and the Universal render pipeline's LensDistortion. Not Unity's code.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Rendering
{
    public class Volume : Component
    {
        private VolumeProfile current;

        public VolumeProfile profile
        {
            // The getter returns the assigned profile itself, whereas Unity's gives this volume
            // its own copy of a shared profile.
            get => current;
            set
            {
                if (ReferenceEquals(current, value))
                    return;
                current = value;
                Engine.Print("profile " + value.name);
            }
        }
    }

    public class VolumeProfile : ScriptableObject
    {
        public List<VolumeComponent> components = new();

        public bool TryGet<T>(out T component) where T : VolumeComponent
        {
            component = components.OfType<T>().FirstOrDefault();
            return component is not null;
        }
    }

    public class VolumeComponent : ScriptableObject { }

    public class Vector2Parameter
    {
        public Vector2 value;
        public Vector2Parameter(Vector2 value) => this.value = value;
    }
}

namespace UnityEngine.Rendering.Universal
{
    public class LensDistortion : VolumeComponent
    {
        public Vector2Parameter center = new(new Vector2(0.5f, 0.5f));
    }
}
