using FB;
using UnityEngine;

namespace Facebook {
	/// <summary>
  /// This class is used to Load and Instantiate the FB Game Object on iOS
	/// </summary>
	public class IOSFacebookLoader : CompiledFacebookLoader
	{
		/// <summary>
		/// Returns the iOS component from the factory so the shared loader instantiates the
		/// platform-specific implementation.
		/// </summary>
		protected override IFacebook fb
		{
			get
			{
				return FBComponentFactory.GetComponent<IOSFacebook>();
			}
		}
	}

}
