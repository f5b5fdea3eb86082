/*
 * Same pattern: the static field holds the last-awakened panel before base setup runs.
 */
namespace Solrevan
{
    public class PanelUI_Win : PanelUIBase
    {
        public static PanelUI_Win instance;

        public override void Awake()
        {
            instance = this;
            base.Awake();
        }
    }
}
