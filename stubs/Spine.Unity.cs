// Stand-in for the Spine runtime's Unity asset: the skeleton data that the boost shop warms up
// before the run. It holds no skeleton.
namespace Spine
{
	public class SkeletonData
	{
	}
}

namespace Spine.Unity
{
	public class SkeletonDataAsset : UnityEngine.Object
	{
		public SkeletonData GetSkeletonData(bool quiet)
		{
			return new SkeletonData();
		}
	}
}
