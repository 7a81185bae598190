/*
 * Moves one reel symbol and drives its overlays. While moving, each fixed step shifts it
 * vertically by a constant amount; past the reel's bounds it wraps back and dispatches the moved
 * signal. Once movement is switched off, it settles onto the nearest reel end position with a
 * fading recoil. It also shows, hides and fades in its text overlays, swaps its frame texture, and
 * reports clicks through its own signal. Start must run before Initialize, FixedUpdate or
 * OnMouseDown, because it caches the parent reel and creates both signals.
 */
using System;
using System.Linq;
using Assets.Scripts._Views.Signals;
using UniExtensions;
using UnityEngine;

namespace Assets.Scripts.Mechanics
{
    public class Symbol : MonoBehaviour
    {
        /// <summary>
        /// Distance travelled per fixed step while spinning, and the largest step allowed while
        /// settling.
        /// </summary>
        private const float WheelsSpeed = 0.35f;
        /// <summary>
        /// Peak recoil offset in world units, reached when the recoil angle passes 180 degrees.
        /// </summary>
        private const float RecoilAmplitude = 0.3f;
        private const float RecoilSpeed = 20.0f;

        /// <summary>
        /// Chooses the spin direction and also the sign of the recoil offset.
        /// </summary>
        public bool UpMove;
        public int SymbolId;
        public bool IsScatter;
        public bool IsScatterFade;
        public Texture2D RegularSymbolFrame;
        public Texture2D BonusSymbolFrame;

        public SymbolMovedSignal SymbolMovedSignal { get; set; }

        public SymbolClickedSignal SymbolClickedSignal { get; set; }

        public bool IsMoving { get { return _isMoving; } 
            set { _isMoving = value; }}

        private float _alpha;

        /// <summary>
        /// Recoil phase in degrees, running from 90 toward 270; its cosine is zero at both ends, so
        /// the recoil offset starts and ends at zero.
        /// </summary>
        private float _angle = 90;

        private bool _isMoving;

        private bool _onPlace;

        private int _direction;

        /// <summary>
        /// Becomes true on the first moving step, so a symbol that never spun skips the settling
        /// branch.
        /// </summary>
        private bool _moved;

        /// <summary>
        /// Reel end position picked once per stop as the settling target.
        /// </summary>
        private float _closestEndPosition = -2.0f;

        private Transform _transform;

        private Reel _parentReel;

        private GameObject _scatterText;

        private GameObject _pickMeText;
        private PickMe _pickMeJump;

        private GameObject _frame;

        public int ReelID;

        void Start()
        {
            // Needs a Reel component on the direct parent; Initialize and the wrap checks read
            // from it.
            _parentReel = transform.parent.gameObject.GetComponent<Reel>();
            SymbolMovedSignal = new SymbolMovedSignal();
            SymbolClickedSignal = new SymbolClickedSignal();
            _transform = transform;
            _isMoving = false;
            _direction = UpMove ? 1 : -1;
            _scatterText = gameObject.FindChild("ScatterText");
            _pickMeText = gameObject.FindChild("ScatterPickMe");

            if (_pickMeText != null)
                _pickMeJump = _pickMeText.GetComponent<PickMe>();

            _frame = gameObject.FindChild("FixedFrame");

            if (_scatterText != null)
                _scatterText.SetActive(false);

            if (_pickMeText != null)
                _pickMeText.SetActive(false);

        }

        /// <summary>
        /// Clears the settle state for a new spin but does not start movement.
        /// </summary>
        public void Initialize()
        {
            _moved = false;
            _onPlace = false;
            _angle = 90;
            // Relies on _parentReel, so this only works after Start has run.
            ReelID = _parentReel.WheelId;
        }

        public void Restart()
        {
            transform.position = new Vector3(transform.position.x, transform.position.y, 0);
            IsScatter = false;
            GetComponentInChildren<AnimationPlayer>().StopAnimation();
            // Starts spinning from the beginning of the recoil phase, so the next stop gets a full
            // recoil.
            _isMoving = true;
            _angle = 90;
            _onPlace = false;
        }

        /// <summary>
        /// Unlike Restart, this leaves movement, the scatter flag and the recoil state untouched.
        /// </summary>
        public void Reset()
        {
            transform.position = new Vector3(transform.position.x, transform.position.y, 0);
            GetComponentInChildren<AnimationPlayer>().StopAnimation();
        }

        void FixedUpdate()
        {
            if (_isMoving)
            {
                _moved = true;
                if (!UpMove)
                {
                    _transform.position -= new Vector3(0, WheelsSpeed, 0);
                    // Wraps once the symbol drops more than one element spacing below the bottom
                    // element; the current y is added in, so the overshoot carries into the new
                    // position.
                    if (_transform.position.y < _parentReel.BottomElmentYPosition - _parentReel.ElementsDistance)
                    {
                        _transform.position = new Vector3(_transform.position.x,
                            _parentReel.StartingElementPosition + transform.position.y + _parentReel.ElementsDistance,
                            _transform.position.z);
                        SymbolMovedSignal.Dispatch();
                    }
                }
                else
                {
                    _transform.position += new Vector3(0, WheelsSpeed, 0);
                    // Upward spin wraps at three element spacings above the bottom element and
                    // subtracts the same three spacings from the new position.
                    if (_transform.position.y > _parentReel.BottomElmentYPosition + 3 * _parentReel.ElementsDistance)
                    {
                        _transform.position = new Vector3(_transform.position.x,
                            _parentReel.StartingElementPosition + transform.position.y - 3 * _parentReel.ElementsDistance,
                            _transform.position.z);
                        SymbolMovedSignal.Dispatch();
                    }
                }
            }
            else if (_moved)
            {
                // The target is chosen only once per stop; Restart and Initialize clear _onPlace,
                // so the next stop picks a new one.
                if (!_onPlace)
                {
                    _onPlace = true;
                    // Picks the end position closest to the current y (ends 0, 2, 4 with y = 2.9
                    // gives 2); a tie goes to the later entry, and an empty list throws.
                    _closestEndPosition = transform.parent.gameObject.GetComponent<Reel>().EndPositions.Aggregate(
                        (x, y) => Math.Abs(x - _transform.position.y) < Math.Abs(y - _transform.position.y) ? x : y);
                }

                if (_onPlace)
                {
                    _direction = UpMove ? 1 : -1;
                    var delta = RecoilAmplitude*Mathf.Abs(Mathf.Cos(_angle*Mathf.Deg2Rad))*_direction;

                    // With a 0.02 s step the lerp factor is 0.4, so the angle goes from 90 to 170
                    // on the first step; that makes the offset about 0.3 × 0.985 ≈ 0.295, after
                    // which it shrinks as the angle nears 270.
                    _angle = Mathf.Lerp(_angle, 270f, RecoilSpeed*Time.deltaTime);

                    // The target is the end position plus the shrinking offset, so the symbol
                    // overshoots and then eases back onto the exact end position.
                    _transform.position = Vector3.MoveTowards(transform.position,
                        new Vector3(_transform.position.x, _closestEndPosition + delta, _transform.position.z),
                        WheelsSpeed);
                }
            }

            if (IsScatterFade)
            {
                // Adds 0.005 per fixed step, so a fade from zero takes about 220 steps before the
                // alpha is clamped to 1.
                _alpha += 0.005f;

                if (_alpha > 1.1)
                {
                    _alpha = 1;
                    IsScatterFade = false;
                }
                // Only alpha changes; the text's current RGB is kept.
                _scatterText.transform.GetComponent<Renderer>().material.color = new Color(
                     _scatterText.transform.GetComponent<Renderer>().material.color.r,
                     _scatterText.transform.GetComponent<Renderer>().material.color.g,
                     _scatterText.transform.GetComponent<Renderer>().material.color.b,
                    _alpha);
            }

        }

        void OnMouseDown()
        {
            SymbolClickedSignal.Dispatch(gameObject, IsScatter, SymbolId);
        }

        public void ShowScatterText(string text)
        {
            if (_scatterText != null)
            {         
                // Scatter values are shown with an "x" prefix, unlike the other text methods.
                _scatterText.GetComponent<TextMesh>().text = "x" + text;
                _scatterText.SetActive(true);
            }
        }

        public void ShowWildWestText(string text)
        {
            if (_scatterText != null)
            {         
                _scatterText.GetComponent<TextMesh>().text = text;
                _scatterText.SetActive(true);
            }
        }

        public void ShowPickMeText()
        {
            if (_pickMeText != null)
            {
                _pickMeText.SetActive(true);
            }
        }

        public void ShowScatterTextFadeIn(string text)
        {
            if (_scatterText != null)
            {
                _scatterText.GetComponent<TextMesh>().text = text;
                _scatterText.SetActive(true);

                // Starts fully transparent; FixedUpdate then raises the alpha while IsScatterFade
                // is set.
                _alpha = 0;
                _scatterText.transform.GetComponent<Renderer>().material.color = new Color(
                      _scatterText.transform.GetComponent<Renderer>().material.color.r,
                      _scatterText.transform.GetComponent<Renderer>().material.color.g,
                      _scatterText.transform.GetComponent<Renderer>().material.color.b,
                      _alpha);

                IsScatterFade = true;      
            }
        }

        public void ChangeFrameTexture(bool isBonus)
        {
            if (_frame != null)
            {
                _frame.GetComponent<Renderer>().material.mainTexture = isBonus ? BonusSymbolFrame : RegularSymbolFrame;
            }
        }

        public void HideScatterText()
        {
            if (_scatterText != null)
            {
                _scatterText.SetActive(false);
            }
        }

        public void HidePickMeText()
        {
            if (_pickMeText != null)
            {
                _pickMeText.SetActive(false);
            }
        }

        public void StartJumping()
        {
            if (_pickMeJump != null)
                _pickMeJump.Play();
        }

        public void StopJumping()
        {
            if (_pickMeJump != null)
                _pickMeJump.Stop();
        }
    }
}
