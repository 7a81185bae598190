/*
 * Describes one sound to play: its type, looping, pitch and pan.
 */
using Assets.Scripts.Enums;


namespace Assets.Scripts.Dtos
{
    public class SoundDto
    {
        public SoundTypes SoundType { get; set; }

        public bool Loop { get; set; }

        public float Pitch { get; set; }

        public float Pan { get; set; }
    }
}
