/*
 * Shows a shard's name and its description, with text in braces drawn in a highlight color, beside
 * a 3D model of the shard. SetupData stores the shard and drops any old model. BringToFront builds
 * the model when none exists and shows it, SendToBack hides it and Close destroys it, while Open
 * adds the background and material bar modules once.
 */
using Seltalio.Common.Extensions;
using Seltalio.data;
using Seltalio.data.strings;
using UnityEngine;

namespace Seltalio.UI
{
    public class ShardInfoPopup : UIPopup<Shard>
    {
        [SerializeField] private UILabel titleLabel;
        [SerializeField] private UILabel descriptionLabel;
        [SerializeField] private Color _normalTextColor = Color.white;
        [SerializeField] private Color highlightColor;
        [SerializeField] private UIWidget modelView;
        [SerializeField] private Transform modelAnchor;
        [SerializeField] private GameObject _shardModelPrefab;

        private LeatherBackgroundModule _bg;
        private MaterialBarModule _materialBar;
        private GameObject _shardModel;
        private Shard _shard;


        protected override void SetupData(Shard payload)
        {
            _shard = payload;
            
            StringDB.SetText(titleLabel, _shard.longName);
            
            // Each { becomes an opening color tag in the highlight color and each } a closing [-]
            // tag, so "Deals {20%} more" shows 20% highlighted while the rest keeps the normal
            // color prefixed on the next line.
            var description = _shard.longDescription.Replace("{", "[{0}]".Populate(highlightColor.ToHexString())).Replace("}", "[-]");
            StringDB.SetText(descriptionLabel, "[" + _normalTextColor.ToHexString() + "]" + description);

            // Dropping the model here makes the next BringToFront build one for the new shard.
            if (_shardModel)
            {
                Destroy(_shardModel);
                _shardModel = null;
            }
        }

        private void SetupModel(Shard shard)
        {
            if (_shardModel)
            {
                Destroy(_shardModel);
            }
            var model = NGUITools.AddChild(modelAnchor.gameObject, _shardModelPrefab);
            model.SetLayerRecursively(modelAnchor.gameObject.layer);
            model.GetComponent<ShardModel>().SetupModel(shard, ShardModel.INFOSCREEN_SIZE);
            // Centered and then fitted to the modelView widget as seen from camera3DMid, so the
            // model lines up with its 2D frame.
            model.transform.CenterOnWidget(UIController.instance.camera3DMid, modelView);
            model.transform.FitToWidget(UIController.instance.camera3DMid, modelView, 1f);
            _shardModel = model;
        }

        public override void Open()
        {
            base.Open();

            LoadRequiredModules();

        }

        [ContextMenu("Load Required Modules")]
        private void LoadRequiredModules()
        {
            if (_bg == null)
            {
                _bg = ModuleFactory.CreateModule<LeatherBackgroundModule>(gameObject);
                _bg.SetCloseButtonCallback(Close);
            }

            if (_materialBar == null)
            {
                _materialBar = ModuleFactory.CreateModule<MaterialBarModule>(_bg.materialBarAnchor,
                    "MaterialBarPopupModule");
            }
        }

        public override void BringToFront()
        {
            base.BringToFront();

            // Only builds when no model exists, so returning to the front reuses the model that
            // SendToBack hid.
            if(_shardModel == null)
            SetupModel(_shard);
            _shardModel.SetActive(true);
        }

        public override void SendToBack()
        {
            _shardModel.SetActive(false);

            base.SendToBack();
        }

        public override void Close()
        {
            if (_shardModel)
                _shardModel.Destroy();

            base.Close();
        }
    }
}
