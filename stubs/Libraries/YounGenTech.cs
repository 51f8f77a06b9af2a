// Stand-in for the YounGenTech AnimationScaler package: three scripts import the namespace and
// use nothing of it.
namespace YounGenTech.AnimationScaler
{
	public static class AnimationScaler { }
}
