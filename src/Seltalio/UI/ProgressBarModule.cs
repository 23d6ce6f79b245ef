/*
 * Drives a value bar, straight or round, made of a background sprite, a filled texture and a
 * change-fill texture stacked behind it. Both textures are drawn by materials whose "_Value" float
 * is the fill fraction from 0 to 1. Setup calls store values, colors, materials and offsets. One
 * of the setStartSettings overloads then lays out the children by anchor side and stacks the two
 * fills in z. After that, MoveValueTowards arms a slide and Update animates it each frame: on a
 * drop the filled texture jumps to the target and the change-fill trails down after a delay, while
 * on a rise the change-fill jumps ahead and the filled texture follows. Update can also raise the
 * bar continuously at a rate Start derives from either a percentage or a per-second amount of the
 * max, and _currentValue and _maxValue feed all of these paths as well as the label text.
 */
using UnityEngine;
using System.Collections;
namespace Seltalio.UI
{
    public class ProgressBarModule : UIModule {
        
        /// <summary>
        /// Depth the simple layout passes to ArrangeDepthOfUnderlay, so the filled texture ends 1
        /// unit and the change-fill 2 units past the change-fill's previous z.
        /// </summary>
        private const int FILLED_SPRITE_DEPTH = 1;
       
        /// <summary>
        /// Underlay texture showing the part that just changed: on a rise it jumps to the new level
        /// ahead of the fill, and on a drop it stays at the old level and slides down afterwards.
        /// </summary>
        public UITexture _sliderChangeFillsprite;
        /// <summary>
        /// Main fill texture; its material's "_Value" float is the fill fraction that Update reads
        /// and writes.
        /// </summary>
        public UITexture _sliderFilledSprite;
        public UISprite _sliderBackgroundSprite;
       
        /// <summary>
        /// Label showing current over max, for example "40/120".
        /// </summary>
        [SerializeField] private UILabel valueOfBar;

        /// <summary>
        /// Multiplier on the countdown speed; at 1 the delay before a slide starts lasts about
        /// _countDownToAnimation seconds.
        /// </summary>
        private float waitTimeBeforeSlide = 1f;
        /// <summary>
        /// Fraction of the whole bar a slide moves per second; at 0.3 a slide from 0.2 to 0.8 takes
        /// 2 seconds.
        /// </summary>
        [SerializeField] private float sliderSpeedIncreaseDecrease = 0.3f;
        private float _pctIncreasePrSecond = 1f;

        private float _maxValue;
        private float _currentValue;
        /// <summary>
        /// Auto-increase step in fill fraction per second, set by Start, UpdateAutoIncreasePct or
        /// the timed coroutine.
        /// </summary>
        private float _sliderIncreaser;
        private bool _autoIncreaseActive = false;

        /// <summary>
        /// Target value stored by MoveValueTowards that the decrease and increase slides move
        /// toward.
        /// </summary>
        private float _numberLeft;
        private bool _decreaseIt = false;
        private bool _increaseIt = false;  

        /// <summary>
        /// Background offsets from setOffsets, also returned by the getters so that a nested bar
        /// can place itself against this one.
        /// </summary>
        private float _offsetHolderX = 0f;
        private float _offsetHolderY = 0f;

        private Vector3 _pointOnCircle;

        private bool _isItASphereBar = false;
        private bool labelIsActivated = true;

        private float angle;

        /// <summary>
        /// Filling offsets from setOffsets, added on top of the background offsets during layout.
        /// </summary>
        private float _fillingHolderX = 0f;
        private float _fillingHolderY = 0f;

        private float _increasePrSecond = 1f;

        /// <summary>
        /// Label offsets from setOffsets, applied to the label position in both layouts.
        /// </summary>
        private float _labelOffsetX = 0f;
        private float _labelOffsetY = 0f;

        private bool _setIncreaseAsPct;
        /// <summary>
        /// Set when a drop has been applied to the filled texture; tells Update to slide the
        /// change-fill down to meet it.
        /// </summary>
        private bool _startDecreasingChangeFill;
        
		/// <summary>
		/// Awake copies the starting delay here so it can be restored after each slide; the
		/// increase slide and the change-fill slide share one countdown.
		/// </summary>
		private float _originalCountDownTime;
		private float _countDownToAnimation = 1f;

        /// <summary>
        /// Shader float that both fill materials use as their fill fraction.
        /// </summary>
        private string shaderSliderName = "_Value";
        private void Awake(){
            _originalCountDownTime = _countDownToAnimation;
        }


        /// <summary>
        /// Makes both fills match the background's scale, then lays out by anchor using only the
        /// stored offsets.
        /// </summary>
        public void setStartSettings (string name, UIAnchor.Side anchor){
            _sliderFilledSprite.transform.localScale = _sliderBackgroundSprite.transform.localScale;
            _sliderChangeFillsprite.transform.localScale = _sliderBackgroundSprite.transform.localScale;

            initiateSettings(anchor);
        }

        /// <summary>
        /// Lays this bar out against another bar. When this bar is straight and the other is a
        /// sphere, its start is placed where one edge of the fill strip meets the other bar's
        /// circle. Otherwise both positions stay 0 and only the anchor layout applies.
        /// </summary>
        public void setStartSettings (string name, UIAnchor.Side anchor, ProgressBarModule attachRightSide, float nestedOffsetX, float nestedOffsetY, float angleOnRightSide)
        {
            // The other bar's first child supplies the circle: half its height is the radius for
            // the point, and its local x plus half its width is the centre x.
            Transform parentItemScale = attachRightSide.transform.GetChild(0);

            foreach (Transform child in transform) {
                UISprite debugSprite =child.GetComponent<UISprite>();

                if(debugSprite != null){
                    angle = angleOnRightSide;
                    // The result is the same for every sprite child, so the loop only matters if
                    // at least one UISprite child exists. Without one, _pointOnCircle stays zero.
                    _pointOnCircle = GetPositionOnCircle(angle, parentItemScale.localScale.y / 2,
                        (parentItemScale.localPosition.x + parentItemScale.localScale.x / 2), attachRightSide.getlocalOffsetY());


                }

            }

            _sliderFilledSprite.transform.localScale = _sliderBackgroundSprite.transform.localScale;
            _sliderChangeFillsprite.transform.localScale = _sliderBackgroundSprite.transform.localScale;

            float newLocalPosX = 0f;
            float newLocalPosY = 0f;
           
            if(_isItASphereBar == false && attachRightSide._isItASphereBar == true)
            {
                // Circle for the intersection: the centre is half the item width plus the other
                // bar's x offset, at its y offset, and the radius is half the item width rather
                // than half its height.
                Vector2 center = new Vector2(( parentItemScale.localScale.x / 2  + attachRightSide.getlocalOffsetX()),(attachRightSide.getlocalOffsetY()));
                Vector2 tangentPoint1;
                Vector2 tangentPoint2;
                Vector3 intersectingPoint;

                // A non-negative angle tests the line along the strip's top edge (point y plus
                // half the fill height), otherwise the bottom edge; each line runs right from the
                // point by half the fill width.
                if(angle >=0)
                {
                    tangentPoint1 = new Vector2(_pointOnCircle.x, _pointOnCircle.y + _sliderFilledSprite.transform.localScale.y/2);
                    tangentPoint2 = new Vector2(_pointOnCircle.x + _sliderFilledSprite.transform.localScale.x/2, _pointOnCircle.y + _sliderFilledSprite.transform.localScale.y/2);
                    intersectingPoint = FindLineCircleIntersections(center, (parentItemScale.localScale.x / 2), tangentPoint1, tangentPoint2);
                }
                else
                {
                    tangentPoint1 = new Vector2(_pointOnCircle.x, _pointOnCircle.y - _sliderFilledSprite.transform.localScale.y/2);
                    tangentPoint2 = new Vector2(_pointOnCircle.x + _sliderFilledSprite.transform.localScale.x/2, _pointOnCircle.y - _sliderFilledSprite.transform.localScale.y/2);
                    intersectingPoint = FindLineCircleIntersections(center, (parentItemScale.localScale.x / 2), tangentPoint1, tangentPoint2);
                }

                // X comes from the intersection and Y from the point on the circle; if the line
                // misses the circle the intersection is NaN, and so is newLocalPosX.
                newLocalPosX = intersectingPoint.x + nestedOffsetX;
                newLocalPosY = (_pointOnCircle.y + nestedOffsetY);
            }
            initiateSettings(anchor, newLocalPosX, newLocalPosY);
        }

        /// <summary>
        /// Each child is sorted by the first match: a UILabel, then a UITexture (the two fills),
        /// then anything else such as the background sprite.
        /// </summary>
        private void initiateSettings(UIAnchor.Side anchor){
           
            Transform background = _sliderBackgroundSprite.transform;
            Transform filling = _sliderFilledSprite.transform;

            // With the label off, its object is hidden; otherwise it shows current over max as
            // they stand at layout time.
            if (!labelIsActivated) {
                labelIsActivated = false;
                valueOfBar.gameObject.SetActive(false);
            }
            else
                valueOfBar.text = _currentValue + "/" + _maxValue;
            // The three right-hand anchors mirror the bar; every other side uses the default
            // layout.
            switch (anchor) {
                case UIAnchor.Side.TopRight:
                case UIAnchor.Side.BottomRight:
                case UIAnchor.Side.Right: {
                        foreach (Transform child in transform) {
                            UILabel sliderText = child.GetComponent<UILabel>();
                            UITexture fillingImage = child.GetComponent<UITexture>();

                            if (sliderText != null) {
                                child.localEulerAngles = new Vector3(0, 0, 0);
                                // Places the label left of the fill: half the fill width and the
                                // label's own scale are subtracted, twice the fill's x is added,
                                // then the label offsets are applied.
                                child.transform.localPosition = new Vector3((-filling.transform.localScale.x / 2
                                    - (-filling.localPosition.x * 2) - child.transform.localScale.x)
                                    + _labelOffsetX, (_offsetHolderY - _labelOffsetY), -1);
                            }
                            else if (sliderText == null && fillingImage != null) {

                                if(!_isItASphereBar)
                                {
                                    // A straight bar is turned 180 degrees about z, which reverses
                                    // it along x and y; a sphere bar is only moved left by the
                                    // filling width.
                                    child.localEulerAngles = new Vector3(0f, 0f, 180f);
                                    child.transform.localPosition = new Vector3(-_offsetHolderX + _fillingHolderX, _offsetHolderY + _fillingHolderY , 0);

                                }
                                else
                                    child.transform.localPosition = new Vector3(-(_offsetHolderX) - filling.localScale.x - _fillingHolderX, _offsetHolderY, 0);
                            }
                            else if (sliderText == null) {
                                if(!_isItASphereBar)
                                {
                                    child.localEulerAngles = new Vector3(0f,0f, 180f);
                                    child.localPosition = new Vector3(-_offsetHolderX, _offsetHolderY , 0);
                                }
                                else
                                    child.transform.localPosition = new Vector3(-(_offsetHolderX) - background.localScale.x, _offsetHolderY , 0);

                            }
                        }
                    }
                    break;
                default: {


                        foreach (Transform child in transform) {
                            UILabel sliderText = child.GetComponent<UILabel>();
                            UITexture fillingImage = child.GetComponent<UITexture>();

                            if (sliderText != null) {
                                // Default side: the label sits right of the filling, past half its
                                // width plus the label's printed width.
                                child.transform.localPosition = new Vector3(_offsetHolderX + _sliderFilledSprite.transform.localScale.x/ 2
                                    + sliderText.printedSize.x + _labelOffsetX, _offsetHolderY + _labelOffsetY, -1);
                            }
                            else if (sliderText == null && fillingImage != null) {
                                child.transform.localPosition = new Vector3(background.localPosition.x, _offsetHolderY, 0);
                            }
                            else if (sliderText == null) {
                                
                                child.transform.localPosition = new Vector3(_offsetHolderX, _offsetHolderY, 0);
                            }
                        }



                    }
                    break;
            }
            // Both fills end up at the change-fill's x and y, so the filled texture's position set
            // in the loop is replaced here.
            ArrangeDepthOfUnderlay(FILLED_SPRITE_DEPTH);
        }

        /// <summary>
        /// Layout for the nested overload, where localPosX and localPosY are the computed attach
        /// point instead of the stored background offsets; it first sets the change-fill to current
        /// over max.
        /// </summary>
        private void initiateSettings(UIAnchor.Side anchor, float localPosX, float localPosY){
            _sliderChangeFillsprite.material.SetFloat(shaderSliderName, (_currentValue / _maxValue));

            Transform background = _sliderBackgroundSprite.transform;
            Transform filling = _sliderFilledSprite.transform;

            if (!labelIsActivated) {
                
                labelIsActivated = false;
                valueOfBar.gameObject.SetActive(false);
            }
            else
                valueOfBar.text = _currentValue + "/" + _maxValue;
            switch (anchor) {
                case UIAnchor.Side.TopRight:
                case UIAnchor.Side.BottomRight:
                case UIAnchor.Side.Right: {
                        foreach (Transform child in transform) {
                            UILabel sliderText = child.GetComponent<UILabel>();
                            UITexture fillingImage = child.GetComponent<UITexture>();

                            if(sliderText != null){

                                child.localEulerAngles = new Vector3(0, 0, 0);
                                child.transform.localPosition = new Vector3((filling.localPosition.x - (child.transform.localScale.x * 2) - _labelOffsetX), localPosY - _labelOffsetY, -1);
                            }
                            else if (sliderText == null && fillingImage != null){

                                if(!_isItASphereBar)
                                {
                                    // Euler (180, 0, 180) equals a 180 degree turn about y: x is
                                    // reversed while y stays upright, unlike the z turn used in
                                    // the simple layout.
                                    child.localEulerAngles = new Vector3(180f, 0 , 180f);
                                    child.transform.localPosition = new Vector3(-(localPosX) - _fillingHolderX, localPosY + _fillingHolderY , 0);

                                }
                                else
                                {
                                    // A sphere bar's filling is also shifted by half the width gap
                                    // between background and filling; a background of 120 and a
                                    // filling of 100 give 10.
                                    float halfWidthDifference = (background.localScale.x - filling.localScale.x) / 2;
                                    child.transform.localPosition = new Vector3(-localPosX - (filling.localScale.x) - _fillingHolderX - halfWidthDifference, localPosY + _fillingHolderY, 0);
                                }

                            }
                            else if (sliderText == null){
                                if(!_isItASphereBar)
                                {
                                 
                                    child.localEulerAngles = new Vector3(180f, 0f, 180f);
                                    child.localPosition = new Vector3(-localPosX , localPosY, 0);
                                }
                                else
                                    child.transform.localPosition = new Vector3(-localPosX -background.localScale.x -_fillingHolderX , localPosY , 0);
                                
                            }
                        }
                        // Only the right-hand anchors write the side back, and this needs a
                        // UIAnchor on the same object.
                        transform.GetComponent<UIAnchor>().side = anchor;
                    }
                    break;
                default: {
                        foreach (Transform child in transform) {
                            UILabel sliderText = child.GetComponent<UILabel>();
                            if(sliderText != null){
                                child.transform.localPosition = new Vector3(filling.localPosition.x + child.transform.localScale.x * 2 + _labelOffsetX, localPosY + _labelOffsetY, -1);
                            }
                            else if (sliderText == null && child.GetComponent<UITexture>()){
                                child.transform.localPosition = new Vector3(localPosX + _fillingHolderX, localPosY + _fillingHolderY, 0);
                            }
                            else if (sliderText == null){
                                child.transform.localPosition = new Vector3(localPosX, localPosY, 0);
                            }
                        }

                    }
                    break;
            }
            // Depth 2 puts the filled texture at change-fill z plus 2 and the change-fill at z
            // plus 3, one step further than the simple layout.
            ArrangeDepthOfUnderlay(2);
        }


        /// <summary>
        /// Moves the filled texture onto the change-fill's x and y, then places both along z from
        /// the change-fill's current z: filled at z + depth, change-fill at z + depth + 1. With
        /// depth 1 and z 0 this gives 1 and 2, and a second call starts from z 2.
        /// </summary>
        void ArrangeDepthOfUnderlay(int depth) {
            Vector3 underlayPosition = new Vector3(_sliderChangeFillsprite.transform.localPosition.x,_sliderChangeFillsprite.transform.localPosition.y, _sliderChangeFillsprite.transform.localPosition.z + (depth + 1));
            Vector3 fillPosition = new Vector3(_sliderChangeFillsprite.transform.localPosition.x,_sliderChangeFillsprite.transform.localPosition.y, _sliderChangeFillsprite.transform.localPosition.z + depth);
            _sliderFilledSprite.transform.localPosition = fillPosition;
            _sliderChangeFillsprite.transform.localPosition = underlayPosition;
        }
        /// <summary>
        /// Angle at c between p0 and p1 by the law of cosines; c (0,0), p0 (1,0) and p1 (0,1) give
        /// sides 1, 1 and √2, a cosine of 0 and a result of 90 degrees.
        /// </summary>
        private float GetAngleDegreeForPosition (Vector2 c, Vector2 p0, Vector2 p1){
            float a = Mathf.Sqrt(Mathf.Pow(c.x - p0.x, 2) + Mathf.Pow(c.y - p0.y, 2));
            float b = Mathf.Sqrt(Mathf.Pow(c.x - p1.x, 2)+ Mathf.Pow(c.y - p1.y, 2));
            float dc = Mathf.Sqrt(Mathf.Pow(p1.x - p0.x, 2)+ Mathf.Pow(p1.y - p0.y, 2));
            return Mathf.Acos((b*b + a*a - dc*dc)/(2* b * a)) * Mathf.Rad2Deg;
        }
        /// <summary>
        /// Treats the line as point1 + t(point2 - point1) and solves A t² + B t + C = 0 against the
        /// circle; it is a full line, so t may fall outside 0 to 1.
        /// </summary>
        private Vector2 FindLineCircleIntersections(Vector2 center, float radius, Vector2 point1, Vector2 point2) {
            float dx, dy, A, B, C, det, t;

            dx= point2.x - point1.x;
            dy= point2.y - point1.y;
             
            A= dx * dx + dy * dy;
            B= 2* (dx * (point1.x - center.x) + dy * (point1.y - center.y));
            C= (point1.x - center.x) * (point1.x - center.x) + 
                (point1.y - center.y) * (point1.y - center.y) - 
                radius * radius;
                
            det= B * B - 4 * A * C;
            // A near zero means the two points coincide, and a negative discriminant means the
            // line misses; both cases return NaN.
            if ((A <= 0.0000001) || (det < 0)) {
                return new Vector2(Mathf.NaN, Mathf.NaN);
            } 
            else if (det == 0) {
                t= -B / (2 * A);
                return new Vector2(point1.x + t * dx, point1.y + t * dy);
            } 
            else {
                
                // With two hits the larger root is used, the one further along the point1 to
                // point2 direction. Centre (0,0), radius 5 and points (-10,3) and (10,3) give A
                // 400, B -400, C 84, det 25600, t 0.7 and the point (4,3).
                t= (float)((-B +  Mathf.Sqrt( det)) / (2 * A));
                return new Vector2(point1.x + t * dx, point1.y + t * dy);
            }
        }
        /// <summary>
        /// Point at angleDegrees counter-clockwise from +x on the circle; 90 degrees, radius 50 and
        /// centre (100,0) give about (100,50). The result passes through a Vector2, so z is always
        /// 0.
        /// </summary>
        private Vector3 GetPositionOnCircle(float angleDegrees, 
            float radius, float centerX, float centerY) {
            float x = 0f;
            float y = 0f;
            float angleInRadians = 0f;
 
            angleInRadians = angleDegrees * Mathf.PI / 180f;
            x = radius * Mathf.Cos(angleInRadians);
            y = radius * Mathf.Sin(angleInRadians);

            Vector2 returnedPosFromCircleParameters = new Vector3( x + centerX, y + centerY,0);
            return returnedPosFromCircleParameters;
        }
        /// <summary>
        /// Fixes the auto-increase rate once. In percent mode a rate of 1 gives 0.01 of the bar per
        /// second. Otherwise the per-second amount becomes a fraction of max, so 5 per second on a
        /// max of 200 gives 0.025, and the max must be set before Start.
        /// </summary>
        void Start () {
            if(_setIncreaseAsPct){
                _sliderIncreaser = _pctIncreasePrSecond / 100;
             }
            else{
                _sliderIncreaser = (1/_maxValue) * _increasePrSecond;
            }
        }

        /// <summary>
        /// Arms a slide toward currentNumber: a value below _currentValue starts a decrease, and an
        /// equal or higher one starts an increase. Neither flag is cleared here; Update clears each
        /// one when its slide ends.
        /// </summary>
        public void MoveValueTowards(float currentNumber){
            bool currentIsSmaller;
            if(currentNumber < _currentValue)
                currentIsSmaller = false;
            else
                currentIsSmaller = true;
            

            _numberLeft = currentNumber;

            if(currentIsSmaller){
                _increaseIt = true;
            }
            else if(currentIsSmaller == false) {
                _decreaseIt = true;
            }
            
        }

        /// <summary>
        /// Sets value and max equal and fills the main texture completely; the change-fill material
        /// keeps its value.
        /// </summary>
        public void SetToMax(float newMaximumValue){
            _maxValue = newMaximumValue;
            _currentValue = _maxValue;
               
            if(labelIsActivated)
                valueOfBar.text = _currentValue + "/" + _maxValue;
            _sliderFilledSprite.material.SetFloat(shaderSliderName,1);


        }

        /// <summary>
        /// Applies a new percent rate immediately, whichever mode Start chose.
        /// </summary>
        public void UpdateAutoIncreasePct(float increasePctPrSecond){
            _pctIncreasePrSecond = increasePctPrSecond;
            _sliderIncreaser = _pctIncreasePrSecond / 100;
        }

        /// <summary>
        /// Runs as a coroutine: it overrides the rate for the given seconds, then restores the rate
        /// from _pctIncreasePrSecond.
        /// </summary>
        public IEnumerator UpdateAutoIncreasePctForSeconds(float increasePctPrSecond, float seconds){
            
            _sliderIncreaser = increasePctPrSecond / 100;

            yield return new WaitForSeconds (seconds);
            _sliderIncreaser = _pctIncreasePrSecond / 100;


        }
        /// <summary>
        /// Each frame runs up to four independent steps: auto-increase, decrease, increase and the
        /// trailing change-fill slide.
        /// </summary>
        private void Update() {

            if(_autoIncreaseActive){
                // Auto-increase clamps the shader value at 1, so _currentValue never goes above
                // the max.
                valueOfBar.text = (int)_currentValue + "/" + _maxValue;
                if (_currentValue <= _maxValue)
                {
                    // The label above shows the value from the previous frame; _currentValue is
                    // read back from the fill fraction before this frame's step.
                    _currentValue = (_sliderFilledSprite.material.GetFloat(shaderSliderName)) * _maxValue;

                }
                // Adds rate times frame time, capped at 1, to both fills at once so they stay
                // level; 0.5 + 0.025 × 0.02 gives 0.5005.
                float newIncrease =  Mathf.Min(1f, _sliderFilledSprite.material.GetFloat(shaderSliderName) + _sliderIncreaser * Time.deltaTime);
                _sliderChangeFillsprite.material.SetFloat(shaderSliderName, newIncrease);
                _sliderFilledSprite.material.SetFloat(shaderSliderName, newIncrease);
            }
            if(_decreaseIt){
                // An empty bar, or a target that is not below the fill, ends the decrease at once.
                // Otherwise the fill jumps straight to the target and the change-fill slide is
                // armed, leaving the change-fill at the old level.
                if(_sliderFilledSprite.material.GetFloat(shaderSliderName) != 0) {
                    if (_sliderFilledSprite.material.GetFloat(shaderSliderName) > _numberLeft / _maxValue)
                    {
                        valueOfBar.text = (int)_numberLeft + "/" + _maxValue;

                        _sliderFilledSprite.material.SetFloat(shaderSliderName, (_numberLeft / _maxValue));
                        _startDecreasingChangeFill = true;
                        _currentValue = _numberLeft;
                        // The fill was just set to the target, so the three-digit comparison
                        // normally matches in the same frame; 40 of 120 gives 0.333 on both sides.
                        if (_sliderFilledSprite.material.GetFloat(shaderSliderName) == 0 || Round(_sliderFilledSprite.material.GetFloat(shaderSliderName), 3)
                            == Round(_numberLeft / _maxValue, 3))
                        {
                            _decreaseIt = false;
                        }
                    }
                    else
                        _decreaseIt = false;
                }
                else
                    _decreaseIt = false;

            }
            if(_increaseIt){
                // The change-fill jumps to the target at once; after the countdown the fill grows
                // by sliderSpeedIncreaseDecrease per second. A step may pass the target, and the
                // next frame's else branch snaps the fill back and resets the countdown.
                if(_sliderFilledSprite.material.GetFloat(shaderSliderName) != (_numberLeft / _maxValue)){
                    valueOfBar.text = (int)_numberLeft + "/" + _maxValue;
                    _sliderChangeFillsprite.material.SetFloat(shaderSliderName, (_numberLeft / _maxValue));
                    if (_countDownToAnimation > 0) {
                        _countDownToAnimation -= Time.deltaTime * waitTimeBeforeSlide;
                    }
                    else if (_sliderFilledSprite.material.GetFloat(shaderSliderName) < (_numberLeft / _maxValue))
                    {
                        float increaseValue = _sliderFilledSprite.material.GetFloat(shaderSliderName) + sliderSpeedIncreaseDecrease * Time.deltaTime;

                        _sliderFilledSprite.material.SetFloat(shaderSliderName, increaseValue);
                    }
                    else
                    {
                        _sliderFilledSprite.material.SetFloat(shaderSliderName, (_numberLeft / _maxValue));
						_countDownToAnimation = _originalCountDownTime;
                        _increaseIt = false;


                    }
                    // _currentValue becomes the target on the first frame, not gradually as the
                    // fill grows.
                    _currentValue = _numberLeft;
              

                }
                else{  
                    _increaseIt = false;
                }




            }




            //Updating change-fill
            if (_startDecreasingChangeFill) {
                // After the shared countdown the change-fill slides down at the same speed until
                // it reaches or passes the fill, then snaps onto it and resets the countdown.
                if (_countDownToAnimation > 0) {
                    _countDownToAnimation -= Time.deltaTime * waitTimeBeforeSlide;

                }
                else if (_sliderChangeFillsprite.material.GetFloat(shaderSliderName) > _sliderFilledSprite.material.GetFloat(shaderSliderName))
                {
                    float underlayValue = _sliderChangeFillsprite.material.GetFloat(shaderSliderName) - sliderSpeedIncreaseDecrease * Time.deltaTime;

                    _sliderChangeFillsprite.material.SetFloat(shaderSliderName, underlayValue);
                }
                else {

                    _sliderChangeFillsprite.material.SetFloat(shaderSliderName, _sliderFilledSprite.material.GetFloat(shaderSliderName));
					_countDownToAnimation = _originalCountDownTime;
                    _startDecreasingChangeFill = false;

                }
            }


        }

        public void setToSphere(bool isItASphere){
            _isItASphereBar = isItASphere;
        }
        /// <summary>
        /// Writes three color properties on the filled material only; the one-argument overload
        /// sets just the start color.
        /// </summary>
        public void setSliderColor(Color start, Color middle, Color end){
            _sliderFilledSprite.material.SetColor("_StartColor", start);
            _sliderFilledSprite.material.SetColor("_MiddleColor", middle);
            _sliderFilledSprite.material.SetColor("_EndColor", end);

        }
        public void setSliderColor(Color start){
            _sliderFilledSprite.material.SetColor("_StartColor", start);

        }
        /// <summary>
        /// Only the change-fill's start color is set.
        /// </summary>
        public void setUnderlayColor(Color color){
            _sliderChangeFillsprite.material.SetColor("_StartColor", color);
        }
        /// <summary>
        /// Stores the percent rate, which reaches _sliderIncreaser only through Start or
        /// UpdateAutoIncreasePct.
        /// </summary>
        public void setAutoIncreaseOnWithSpeed(bool activated, float speed){
            _autoIncreaseActive = activated;
            _pctIncreasePrSecond = speed;
        }
        /// <summary>
        /// Start reads the mode flag, so call this before Start for the chosen mode to apply.
        /// </summary>
        public void setAutoIncreaseOnOff(bool activated, bool typeIsPct){
            _autoIncreaseActive = activated;
            _setIncreaseAsPct = typeIsPct;
        }
        public void setIncreasePerSecond(float increasePrSecondAmount){
            _increasePrSecond = increasePrSecondAmount;
        }
        /// <summary>
        /// Sets value, max and fill fraction, so 30 of 120 gives 0.25; the change-fill keeps its
        /// value.
        /// </summary>
        public void setStartingValues(float currentValueToSet, float maxValueToSet){
            
            _currentValue = currentValueToSet;
            _maxValue= maxValueToSet;
            _sliderFilledSprite.material.SetFloat(shaderSliderName, _currentValue / _maxValue);
        }

        /// <summary>
        /// Loads both materials by name from Resources and instantiates copies, so this bar's
        /// "_Value" writes do not touch the loaded assets; the change-fill's name gets the
        /// "ColorForUnderlaying" prefix.
        /// </summary>
        public void setMaterial(string materialToLoad){
            _sliderFilledSprite.material =Instantiate (Resources.Load("Materials/" + materialToLoad, typeof(Material))) as Material;
            _sliderChangeFillsprite.material = Instantiate (Resources.Load("Materials/ColorForUnderlaying" + materialToLoad, typeof(Material))) as Material;
        }

        /// <summary>
        /// Sets the background sprite, sizes it to its pixels and gives it depth 2.
        /// </summary>
        public void setForegroundTexture(SpriteID frontTexture){
            Sprites.SelectSprite(_sliderBackgroundSprite, frontTexture);
            _sliderBackgroundSprite.MakePixelPerfect();
            _sliderBackgroundSprite.depth = 2;
        }
        /// <summary>
        /// Adds a component of type T to the filled texture's object.
        /// </summary>
        public void setScript<T>() where T: Component{
            _sliderFilledSprite.gameObject.AddComponent<T>();
        }
        /// <summary>
        /// Read only when a layout runs, so set it before setStartSettings.
        /// </summary>
        public void setLabelActiveState(bool isActive){
            labelIsActivated = isActive;
        }

        /// <summary>
        /// Stored for the layouts; a nested bar reads the background offsets back through
        /// getlocalOffsetX and getlocalOffsetY.
        /// </summary>
        public void setOffsets(float fillingOffX, float fillingOffY, float offsetBackX, float offsetBackY, float labelOffsetX, float labelOffsetY){
            _fillingHolderX = fillingOffX;
            _fillingHolderY = fillingOffY;
            _offsetHolderX = offsetBackX;
            _offsetHolderY = offsetBackY;
            _labelOffsetX = labelOffsetX;
            _labelOffsetY = labelOffsetY;

        }

        /// <summary>
        /// Updates the value and the fill at once, without animation or a label update.
        /// </summary>
        public void setCurrentValue(float amount){
            _currentValue = amount;
            _sliderFilledSprite.material.SetFloat(shaderSliderName, _currentValue / _maxValue);

        }

        /// <summary>
        /// Changes only the stored value; the fill and label stay as they are until something else
        /// writes them.
        /// </summary>
        public void addValueToTotal(float valueToAdd){
            _currentValue += valueToAdd;
        }

        /// <summary>
        /// Truncates toward zero, so 12.9 returns 12; getMaxValue does the same.
        /// </summary>
        public  int getCurrentValue(){
            return (int)_currentValue; 
        }

        public bool getCurrentIncreaseType(){                            
            return _setIncreaseAsPct;
        }

        public int getMaxValue(){
            return (int)_maxValue; 
        }

        public float getlocalOffsetX(){
            return _offsetHolderX;
        }
        public float getlocalOffsetY(){
            return _offsetHolderY;
        }

        public bool IsItASphere(){
            return _isItASphereBar;
        }
		
		/// <summary>
		/// Rounds to the given number of decimal places; Round(0.33333, 3) gives 0.333.
		/// </summary>
		public static float Round(float value, int digits)
        {
            float mult = Mathf.Pow(10.0f, digits);
            return Mathf.Round(value * mult) / mult;
        }
	}
}
