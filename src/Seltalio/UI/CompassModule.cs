/*
 * Drives a horizontal compass strip that scrolls with the game camera's yaw and places points of
 * interest on it. The strip is a scroll view of 36 recycled containers, one per 10 degrees and
 * each 40 pixels wide, so one degree equals 4 pixels. Init loads distance thresholds, sizes and
 * alphas from a settings asset, and Show snaps the strip to the current heading. Every Update
 * shifts the strip by the frame's change in yaw, sets the heading letter, and gives each
 * registered overlay's POIs a bearing, a strip slot and a distance range. Inside a dungeon,
 * headings and bearings are turned by 180 degrees.
 */
using System.Collections.Generic;
using UnityEngine;
using Seltalio.data;
using System.Linq;
using Seltalio.UI.Map;

namespace Seltalio.UI
{
    public partial class CompassModule : UIModule
    {
        /// <summary>
        /// Radius of the circle around the player used for POI bearings; Angle measures from a
        /// point this far above the player.
        /// </summary>
        private const float COMPASS_RADIUS = 1f;
        public const int POI_SPRITE_COMPASS_DEPTH = 12;

        public static bool showTesterPOIs = false;

        /// <summary>
        /// Static, so every instance shares the sizes and alphas last loaded by Init. Init leaves
        /// them untouched when the settings asset is missing.
        /// </summary>
        public static float veryFarSizePercentage;
        public static float farSizePercentage;
        public static float closeSizePercentage;
        public static float veryCloseSizePercentage;
        public static float invisibleSizePercentage;

        public static float veryFarDistanceAlpha;
        public static float farDistanceAlpha;
        public static float closeDistanceAlpha;
        public static float veryCloseDistanceAlpha;
        public static float invisibleDistanceAlpha;

        private readonly List<Seltalio.UI.Map.BaseCompassOverlay> _compassOverlays = new List<Seltalio.UI.Map.BaseCompassOverlay>();
        [SerializeField] private GameObject _compasDegreePrefab;

        /// <summary>
        /// Each strip cell covers 10 degrees and is 40 pixels wide, matching 10 × 4 pixels per
        /// degree. The POI offsets depend on these three agreeing.
        /// </summary>
        private const int PREFAB_DEGREE_REPRESENTATION = 10;
        private const int ONE_DEGREE_WIDTH_IN_PIXELS = 4;
        private const int DEGREE_PREFAB_WIDTH = 40;
        /// <summary>
        /// Alpha moves at 1/0.35 per second, so a full fade between 0 and 1 takes 0.35 s.
        /// </summary>
        private const float FADE_RATE = 0.35f;
        private readonly List<int> _degreeList = new List<int>();
        private Vector2 _intersection = Vector2.zero;

        private CompassSettingsData _compassDataObject;
        private bool _compassInit;
        [SerializeField] public UIPanel _compassPanel;
        private Vector2 _otherIntersection = Vector2.zero;
        private Vector2 _player2DPos = Vector2.zero;
        private UIPanel _mainPanel;
        private float _previousOffset;
        private float _previousAngle;
        [SerializeField] private ScrollView _scrollView;
        public bool faded = true;
        [SerializeField] private UILabel headingLabel;
		
    
        private float _veryCloseDistance = 10f;
        private float _closeDistance = 40f;
        private float _farDistance = 60f;
        private float _veryFarDistance = 100f;
        private float _invisibleDistance = 5f;

        public override void Init(object preparePayload = null)
        {
            // A non-null asset of another type throws InvalidCastException at the cast below. A
            // missing asset only logs an error and keeps the field defaults.
            object asset = Resources.Load("Data/CompassSettings");
            if (asset != null)
            {
            	_compassDataObject = (CompassSettingsData) asset;

                _veryCloseDistance = _compassDataObject.veryCloseDistance;
                _closeDistance = _compassDataObject.closeDistance;
                _farDistance = _compassDataObject.farDistance;
                _veryFarDistance = _compassDataObject.veryFarDistance;
                _invisibleDistance = _compassDataObject.invisibleDistance;

                veryFarSizePercentage = _compassDataObject.veryFarSizePercentage;
                farSizePercentage = _compassDataObject.farSizePercentage;
                closeSizePercentage = _compassDataObject.closeSizePercentage;
                veryCloseSizePercentage = _compassDataObject.veryCloseSizePercentage;
                invisibleSizePercentage = _compassDataObject.invisibleSizePercentage;

                veryFarDistanceAlpha = _compassDataObject.veryFarDistanceAlpha;
                farDistanceAlpha = _compassDataObject.farDistanceAlpha;
                closeDistanceAlpha = _compassDataObject.closeDistanceAlpha;
                veryCloseDistanceAlpha = _compassDataObject.veryCloseDistanceAlpha;
                invisibleDistanceAlpha = _compassDataObject.invisibleDistanceAlpha;
            }
            else
                Log.Error("The compass data was not loaded successfully ! :(");
            base.Init(preparePayload);
        }

        /// <summary>
        /// Runs at most once per _compassInit cycle; Update and Hide clear the flag to force a
        /// rebuild.
        /// </summary>
        private void InitCompas(Quaternion angle)
        {
            if (_compassInit == true) 
                return;
			
            _mainPanel = GetComponent<UIPanel>();
            if (Hero.isInsideDungeon)
            {
                // Inside a dungeon the heading is rotated half a turn, the same flip Update and
                // UpdatePoiPosAndState apply.
                angle *= Quaternion.Euler(new Vector3(0, 180f, 0f));
            }
            _previousAngle = angle.eulerAngles.y;
            if(_degreeList.Count == 0)
            {
                for(int i = 0; i < 36; i++)
                {
                    _degreeList.Add(i * PREFAB_DEGREE_REPRESENTATION);
                }
            }
           
            _adapter = new CompassAdapter(_degreeList, _compasDegreePrefab);
            _scrollView.SetAdapter(_adapter);

            // Centre the cell starting at or below the heading, then slide the panel by the
            // leftover degrees. Heading 137 selects cell 13 (130) and shifts the panel 7 × 4 = 28
            // pixels left. The clip offset is set to the negated position so the visible window
            // follows.
            int degreeIndex = SetCompassAngle(angle.eulerAngles.y);
            _previousAngle = angle.eulerAngles.y;
            float positionOffset = (angle.eulerAngles.y - (degreeIndex * PREFAB_DEGREE_REPRESENTATION)) * ONE_DEGREE_WIDTH_IN_PIXELS;
            Vector3 panelPos = _scrollView.rootPanel.transform.localPosition;
            panelPos.x = panelPos.x - positionOffset;
            _scrollView.rootPanel.transform.localPosition = panelPos;
            Vector2 clipOffset = _scrollView.rootPanel.clipOffset;
            clipOffset.x = -panelPos.x;
            _scrollView.rootPanel.clipOffset = clipOffset;
            _compassInit = true;
        }

        /// <summary>
        /// Picks the last cell whose start is at most |angle|; because the list ascends, 137 gives
        /// index 13. An angle truncating to 360 centres cell 0 instead.
        /// </summary>
        private int SetCompassAngle(float angle )
        {
            int degreeIndex = 0;
            for(int i = 0; i < _degreeList.Count;i++)
            {
                int value = _degreeList[i];
                if(Mathf.Abs(angle) >= value )
                {
                    degreeIndex = i;
                }
            }
            _scrollView.SetSelection((int)(angle) == 360 ? 0 : degreeIndex, ContainerPos.Center);
            return degreeIndex;
        }
       
        void Update()
        {
            if (!_compassInit || Hero.ingameModel == null)
                return;
            // Fades the whole compass toward hidden or shown according to faded.
            _mainPanel.alpha = Mathf.MoveTowards(_mainPanel.alpha, faded ? 0 : 1, (1f / FADE_RATE) * Time.deltaTime);
			
            var stripPosition = _scrollView.transform.localPosition;
	
            var camRotation = DorteVan.GameCamera.gameObject.transform.rotation;
            if (Hero.isInsideDungeon)
            {
                camRotation *= Quaternion.Euler(new Vector3(0, 180f, 0));
            }

            // DeltaAngle gives the shortest signed change. Turning from 350 to 10 degrees counts
            // as +20 and moves the strip 80 pixels left rather than wrapping the long way.
            float deltaAngle = Mathf.DeltaAngle(_previousAngle, camRotation.eulerAngles.y);
           

            stripPosition.x = stripPosition.x - ONE_DEGREE_WIDTH_IN_PIXELS * deltaAngle;
            // A jump wider than the panel's clip width rebuilds the strip from scratch. InitCompas
            // applies the dungeon flip itself, so it is given the raw camera rotation.
            if (Mathf.Abs(ONE_DEGREE_WIDTH_IN_PIXELS * deltaAngle) > _scrollView.rootPanel.baseClipRegion.z)
            {
                _compassInit = false;
                InitCompas(DorteVan.GameCamera.gameObject.transform.rotation);
                return;
            }
            else
            {
                SetHeadingText(camRotation.eulerAngles.y);
            }

            var clip = (Vector4) _scrollView.rootPanel.clipOffset;
            // Lerp with t = 1 returns stripPosition, so the panel moves straight there. The clip
            // offset is then set to its negation to keep the visible window aligned.
            _scrollView.rootPanel.transform.localPosition = Vector3.Lerp(_scrollView.rootPanel.transform.localPosition, stripPosition, 1f);
            stripPosition = _scrollView.rootPanel.transform.localPosition;
            clip.x = -stripPosition.x;
            _scrollView.rootPanel.clipOffset = clip;
            _previousAngle = camRotation.eulerAngles.y;
            _player2DPos.x = Hero.ingameModel.transform.localPosition.x;
            _player2DPos.y = Hero.ingameModel.transform.localPosition.z;

		    for (int j = 0; j < _compassOverlays.Count; j++)
            {
                    List<CompassPoi> poiList = _compassOverlays[j].GetPois();
                    for(int t = 0; t < poiList.Count; t++)
                    {
                        CompassPoi poi = poiList[t];
                        // Only _intersection is used: Angle measures its bearing from the player,
                        // which places the POI on the strip.
                        FindLineCircleIntersections ( _player2DPos.x, _player2DPos.y, COMPASS_RADIUS, _player2DPos, poi.worldCoordinates2D, out _intersection, out _otherIntersection);
                        UpdatePoiPosAndState(Angle(new Vector2(_player2DPos.x, _player2DPos.y), _intersection), 
                                                               poi, true);
                    }
            }
        }

        /// <summary>
        /// poi.angle keeps the unflipped bearing; the dungeon flip affects only placement. The
        /// POI's cell is angle / 10 truncated, with 360 folded onto cell 35. Only containers
        /// currently active in the scroll view are searched, so a POI whose cell is not active gets
        /// alpha 0 and range None.
        /// </summary>
        private void UpdatePoiPosAndState(float angle, CompassPoi poi, bool doesIntersect)
        {
            poi.angle = angle;
		
            Container currentContainer = null;
            if (Hero.isInsideDungeon)
            {
                var pointRot = Quaternion.Euler(new Vector3(0, angle, 0)) * Quaternion.Euler(new Vector3(0, 180f, 0));
                angle = pointRot.eulerAngles.y;
            }
            
            for (int i = 0; i < _scrollView.GetActiveContainers().Count; i++)
            {
                Container container = _scrollView.GetActiveContainers()[i];
                int index = (int)(angle / PREFAB_DEGREE_REPRESENTATION);
                if (index == _degreeList.Count)
                    index--;
                if (container.dataIndex == index)
                {
                    currentContainer = container;
                }
            }
            if (currentContainer == null)
            {
                poi.SetAlphaPOI(0);
                poi.range = CompassPoi.Range.None;
                return;
            }

            float distance = Vector3.Distance(poi.worldCoordinates3D, Hero.ingameModel.transform.localPosition);
            // Offset within the cell: bearing 137 in cell 13 gives (137 − 130) × 40 / 10 = 28
            // pixels, added to the container's x.
            float offset = ((angle - _degreeList[currentContainer.dataIndex]) * DEGREE_PREFAB_WIDTH) / PREFAB_DEGREE_REPRESENTATION;
            poi.compassPosition = new Vector3(offset + currentContainer.modelTransform.localPosition.x, 0, 0);
            _previousOffset = _compassPanel.clipOffset.x;

            if (poi.visibleBasedOnRange)
            {
	            // Custom-range POIs are classified with their own distance limits; others use the
	            // compass-wide thresholds.
	            if (poi is CustomRangeSpriteCompassPoi)
	            {
		            poi.OnRangeChange ( GetPoiStateBasedOnDistance ( distance , (poi as CustomRangeSpriteCompassPoi).distanceLimits ) ) ;
	            }
	            else
	            {
		        	poi.OnRangeChange(GetPoiStateBasedOnDistance(distance));
	            }
            }

			// The final position starts from the POI object's current x plus any change in the
			// panel clip offset since _previousOffset was recorded above. It replaces the position
			// assigned a few lines earlier.
			float currOffset = _compassPanel.clipOffset.x;
			float panelOffsetDiff = currOffset - _previousOffset;
			_previousOffset = _compassPanel.clipOffset.x;
			float posX = poi.gameObject.transform.localPosition.x;
			posX += panelOffsetDiff;
			poi.compassPosition = new Vector3(posX, 0, 0);
        }

        public void AddOverlay(BaseCompassOverlay overlay)
        {
            // Each POI of a newly added overlay is reset to range None, the same reset Show
            // performs.
            _compassOverlays.Add(overlay);
            foreach (var poi in overlay.GetPois()) {
                poi.range = CompassPoi.Range.None;
            }
        }

        /// <summary>
        /// Later checks override earlier ones, so with ascending thresholds the bands do not
        /// overlap. With the field defaults, 50 is Far, 8 is VeryClose, and 3 and 120 are
        /// Invisible. Exactly 5 matches no band and stays None.
        /// </summary>
        private CompassPoi.Range GetPoiStateBasedOnDistance(float distance)
        {
            CompassPoi.Range result = CompassPoi.Range.None;

            if (distance > _veryFarDistance || distance < _invisibleDistance)
            {
                result = CompassPoi.Range.Invisible;
            }

            if (distance <= _veryFarDistance && distance > _farDistance)
            {
                result = CompassPoi.Range.VeryFar;
            }

            if (distance <= _farDistance && distance > _closeDistance)
            {
                result = CompassPoi.Range.Far;
            }

            if (distance <= _closeDistance && distance > _veryCloseDistance)
            {
                result = CompassPoi.Range.Close;
            }

            if (distance <= _veryCloseDistance && distance > _invisibleDistance)
            {
                result = CompassPoi.Range.VeryClose;
            }

            return result;
        }

		/// <summary>
		/// Same banding as the overload above, with the thresholds taken from the POI's own limits.
		/// </summary>
		private CompassPoi.Range GetPoiStateBasedOnDistance(float distance, CompassPoiDistanceLimits distanceLimitsOverride )
		{
			CompassPoi.Range result = CompassPoi.Range.None;

			if ( distance > distanceLimitsOverride.veryFarDistance || distance < distanceLimitsOverride.invisibleDistance )
			{
				result = CompassPoi.Range.Invisible;
			}

			if (distance <= distanceLimitsOverride.veryFarDistance && distance > distanceLimitsOverride.farDistance)
			{
				result = CompassPoi.Range.VeryFar;
			}

			if (distance <= distanceLimitsOverride.farDistance && distance > distanceLimitsOverride.closeDistance)
			{
				result = CompassPoi.Range.Far;
			}

			if (distance <= distanceLimitsOverride.closeDistance && distance > distanceLimitsOverride.veryCloseDistance)
			{
				result = CompassPoi.Range.Close;
			}

			if (distance <= distanceLimitsOverride.veryCloseDistance && distance > distanceLimitsOverride.invisibleDistance)
			{
				result = CompassPoi.Range.VeryClose;
			}

			return result;
		}

        /// <summary>
        /// Returns twice the absolute atan2 angle, in degrees, of the direction from a point one
        /// radius above center to p1, so results run from 0 to 360. A p1 level with that point and
        /// to its right gives 0; a p1 directly below it gives 180.
        /// </summary>
        private static float Angle(Vector2 center, Vector2 p1)
        {
            Vector2 compassTop = Vector2.zero;
            compassTop.x = center.x;
            compassTop.y = center.y + COMPASS_RADIUS;

            return Mathf.Abs((float) (Mathf.Atan2(p1.y - compassTop.y, p1.x - compassTop.x) * 180 / Mathf.PI) * 2);
        }
        
        private void SetHeadingText(float angle)
        {
            // Eight 45-degree sectors centred on the compass points. An angle exactly on a
            // boundary other than 22.5, such as 67.5 or 337.5, matches no branch and leaves the
            // previous letter.
            if((angle >= 0 && angle < 22.5) || angle > 337.5)
            {
                headingLabel.text = "N";
            }
        
            if(angle >= 22.5 && angle < 67.5)
            {
                headingLabel.text = "NE";
            }

            if(angle > 67.5 && angle < 112.5)
            {
                headingLabel.text = "E";
            }

            if(angle > 112.5 && angle < 157.5)
            {
                headingLabel.text = "SE";
            }

            if(angle > 157.5 && angle < 202.5)
            {
                headingLabel.text = "S";
            }

            if(angle > 202.5 && angle < 247.5)
            {
                headingLabel.text = "SW";
            }

            if(angle > 247.5 && angle < 292.5)
            {
                headingLabel.text = "W";
            }

            if(angle > 292.5 && angle < 337.5)
            {
                headingLabel.text = "NW";
            }
        }

        /// <summary>
        /// Clears the POIs held by each overlay; the overlays themselves stay registered.
        /// </summary>
        public void ClearPois()
        {
            foreach (var overlay in _compassOverlays)
            {
                overlay.ClearPois();
            }
        }

        public override void Show(object preparePayload = null)
        {
            _compassPanel.Refresh();
            
            // If the compass is already initialised this call returns at once; Hide clears the
            // flag so the next Show rebuilds the strip at the current heading. The flag is held
            // false while ranges are reset and set true afterwards, which lets Update run.
            InitCompas(DorteVan.GameCamera.gameObject.transform.rotation);
            _compassInit = false;


            
            foreach (var overlay in _compassOverlays)
            {
            	foreach (var poi in overlay.GetPois() )
            	{
            		poi.range = CompassPoi.Range.None;
            	}
            }
            _compassPanel.Refresh();
            _compassInit = true;
            
            base.Show(preparePayload);
        }

        public override void Hide()
        {
            base.Hide();
            _compassPanel.Refresh();
            _compassInit = false;
        }

        private CompassAdapter _adapter;

        /// <summary>
        /// Feeds the degree list to the scroll view, reusing a recycled container when one is
        /// offered and otherwise creating one from the degree prefab.
        /// </summary>
        private class CompassAdapter : ArrayAdapter<int>
        {
            private readonly GameObject _degreePrefab;

            public CompassAdapter(List<int> listDegrees, GameObject prefab) : base(listDegrees)
            {
                _degreePrefab = prefab;
            }

            public override Container GetContainer(Container recycledContainer, int dataIndex, bool isMeasurePass = false)
            {
                return recycledContainer ?? new Container(_degreePrefab);
            }
        }
}
}
