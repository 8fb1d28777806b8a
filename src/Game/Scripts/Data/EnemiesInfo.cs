// An enemy as read by Services.Json from Resources/Data/Enemies/<name>.json (EnemiesManager, GameController).
namespace EnemiesInfo
{
    public class EnemyInfo
    {
        public float heatlh;
        public float velocity;
        public string skeletonDataAsset;
    }
}
