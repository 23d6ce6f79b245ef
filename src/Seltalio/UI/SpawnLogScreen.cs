#if DEBUG_MENU
using Seltalio.Common.Extensions;
using Seltalio.data;
using UnityEngine;

namespace Seltalio.UI
{
    [DebugModuleAttribute("Spawnlog")]
    public class SpawnLogScreen : UIDebugScreen
    {
        private PaperBackgroundModule _bg;

        [SerializeField]
        private UILabel _logLabel;

        [SerializeField]
        private UIScrollBar _scroll;

        [ContextMenu("Load Required Modules")]
        private void LoadRequiredModules()
        {
            if(_bg != null)
            {
                return;
            }

            _bg = ModuleFactory.CreateModule<PaperBackgroundModule>(
                gameObject, 
                string.Empty
            );

            _bg.SetBackground(PaperBackgroundModule.BackgroundType.Highlighted);
            _bg.gameObject.SetLayerRecursively(27);
            _bg.SetCloseButtonCallback(CloseButtonClick);
        }

        public override void Init(
			object preparePayload = null
		){
			base.Init(preparePayload);

            LoadRequiredModules();
		}

        public override void Show(
            object preparePayload = null
        ){
            UpdateLog();
            base.Show(preparePayload);
        }

        private void UpdateLog()
        {
            _logLabel.text = SpawnLog.PrintLog();
            _scroll.value = 1;
        }

        public void Clearlog()
        {
            SpawnLog.PurgeLog();
            UpdateLog();
        }
    }
}
#endif
