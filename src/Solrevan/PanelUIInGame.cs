/*
 * Stores each awakened in-game panel in a static field, then runs base Awake.
 */
namespace Solrevan
{
    public class PanelUIInGame : PanelUIBase
    {
		public static PanelUIInGame instance;
		public override void Awake()
		{
			instance = this;
			base.Awake();
		}
	}
}
