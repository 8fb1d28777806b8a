//Info de un enemigo (Data/Enemies)
namespace EnemiesInfo
{
    public class EnemyInfo
    {
        public float heatlh;
        public float velocity;
        public string skeletonDataAsset;
    }
}
