/*
 * Exposes the last-awakened panel through a static field, then runs base Awake.
 */
namespace Solrevan
{
    public class PanelUI_Loose : PanelUIBase
    {
        public static PanelUI_Loose instance;

        public override void Awake()
        {
            instance = this;
            base.Awake();
        }
    }
}
