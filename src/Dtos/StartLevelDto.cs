/*
 * Names a level to start, its game, and whether objects reset.
 */
namespace Assets.Scripts.Dtos
{
    public class StartLevelDto
    {
        public string LevelName { get; set; }

        public int GameId { get; set; }

        public bool ResetObjects { get; set; }
    }
}
