/*
 * Pages through a category's stage buttons sideways as the mouse is dragged. FillContent works out
 * the page count and the page that holds the next stage to play, and Initialize rebuilds that
 * page. LoadPrevAndNextSlide then keeps the current page and its immediate neighbours as live
 * slide objects, reusing them when the page changes. Update sends press, hold and release to
 * SlideBegan, Slide and SlideEnded, which move the content object and pick the new page. After
 * release, the content is eased to -current * slideWidth. Static events raised during a drag are
 * bound in OnEnable to fading the UI and playing a sound, and unbound in OnDisable.
 */
using UnityEngine;
using UnityEngine.UI;

using Action = System.Action;
using TeltaNix.Audio;
using TeltaNix.Utils;

namespace TeltaNix.Manager
{
    public class SliderManager : Page
    {
        /// <summary>
        /// These static actions are raised by Slide and SlideEnded, and each enabled instance adds
        /// its own handlers in OnEnable.
        /// </summary>
        public static Action OnSlideBegan;
        public static Action OnSlide;
        public static Action OnSlideEnded;

        public Text progressText;
        public GameObject content;
        public GameObject prevIndicator;
        public GameObject nextIndicator;
        public Fader uiFader;

        public GameObject slidePrefab;
        public AudioClip slideClip;

        /// <summary>
        /// Page n sits at x = slideWidth * n inside content, and content is moved to x =
        /// -slideWidth * n to bring that page to the origin.
        /// </summary>
        public float slideWidth = 640f;
        /// <summary>
        /// Multiplies the horizontal drag distance in screen pixels to get the content's movement.
        /// </summary>
        public float slideSacle = 3f;
        public float dockDuration = .1f;
        public float uiFadeStep = .1f;
        public float uiFadeInterval = .05f;

        protected Category currentCategory;

        protected Slide currentSlide;
        protected Slide prevSlide;
        protected Slide nextSlide;

        /// <summary>
        /// total is the page count and current is the shown page. prev and next are the pages whose
        /// slides are held as neighbours; Initialize sets them to -1 so no swap happens on the
        /// first load.
        /// </summary>
        protected int total = 1;
        protected int current;
        protected int prev;
        protected int next;

        protected Vector3 initPostion;
        protected Vector3 targetPosition;
        protected Vector3 slideStartPosition;
        protected Vector3 velocity;

        /// <summary>
        /// sliding means the button is held; docking means content is easing toward targetPosition;
        /// effected means the drag passed the start threshold and OnSlideBegan has fired.
        /// </summary>
        protected bool sliding;
        protected bool docking;
        protected bool effected;

        protected virtual void SlideBeganAction()
        {
            if (uiFader != null)
            {
                StartCoroutine(uiFader.FadeOut(uiFadeStep, uiFadeInterval));
            }
        }

        protected virtual void SlideAction()
        {

        }

        protected virtual void SlideEndedAction()
        {
            if (AudioPlayer.instance != null)
            {
                AudioPlayer.instance.PlaySFX(slideClip, 1f);
            }

            if (uiFader != null)
            {
                StartCoroutine(uiFader.FadeIn(uiFadeStep, uiFadeInterval));
            }

            // SlideEnded has already updated current by the time this runs, so the neighbours are
            // shifted or built around the new page.
            LoadPrevAndNextSlide();
        }

        protected virtual void Start()
        {
            targetPosition = content.transform.localPosition;
            sliding = false;
            docking = false;
        }

        protected override void OnEnable()
        {
            OnSlideBegan += SlideBeganAction;
            OnSlide += SlideAction;
            OnSlideEnded += SlideEndedAction;
            base.OnEnable();
        }

        protected override void OnDisable()
        {
            OnSlideBegan -= SlideBeganAction;
            OnSlide -= SlideAction;
            OnSlideEnded -= SlideEndedAction;
            base.OnDisable();
        }

        protected virtual void Update()
        {
            // Only one branch runs per frame: press, hold or release of mouse button 0.
            if (Input.GetMouseButtonDown(0))
            {
                SlideBegan(Input.mousePosition);
            }
            else if (Input.GetMouseButton(0))
            {
                Slide(Input.mousePosition);
            }
            else if (Input.GetMouseButtonUp(0))
            {
                SlideEnded(Input.mousePosition);
            }


            // Easing pauses while a drag is in progress, because a new press sets sliding.
            if (docking && !sliding)
            {
                content.transform.localPosition = Vector3.SmoothDamp(content.transform.localPosition, targetPosition, ref velocity, dockDuration);

                // Easing stops within 0.05 units of the target, and the position is left where
                // SmoothDamp put it rather than snapped.
                if (Mathf.Abs(Vector3.Distance(content.transform.localPosition, targetPosition)) < .05f)
                {
                    docking = false;
                }

            }
        }

        public virtual void FillContent()
        {
            gameObject.SetActive(true);

            if (CategoryLibrary.instance != null)
            {
                Category category = CategoryLibrary.instance.current;
                if (category != null)
                {
                    currentCategory = category;
                    string progress = category.progress;

                    // count heading stage
                    int c = progress.Length;
                    // which page focusing on; with every stage cleared, the page of the last one
                    int i = Mathf.Min(c, category.itemCount - 1) / category.itemPerPage;
                    // Rounds the page count up. Example: 25 items at 10 per page give 2 with
                    // remainder 5, so t = 3. With a progress length of 12, i = 1; with 25 (all
                    // cleared), i = min(25, 24) / 10 = 2.
                    int t = category.itemCount / category.itemPerPage;
                    if(category.itemCount % category.itemPerPage != 0)
                    {
                        t++;
                    }

                    // show heading stage
                    if (progressText != null)
                    {
                        // Shows, for example, "12/25": stages reached out of items in the
                        // category.
                        progressText.text = string.Format("{0:D}/{1:D}", c, category.itemCount);
                    }

                    // Initialize Slider
                    Initialize(i, t);
                }
            }
        }

        public virtual void Initialize(int index, int total)
        {
            Slide[] slides = content.GetComponentsInChildren<Slide>();
            foreach (Slide s in slides)
            {
                // GetComponentsInChildren also returns a Slide on content itself, which must not
                // be destroyed.
                if (s.gameObject != content.gameObject)
                {
                    Destroy(s.gameObject);
                }
            }

            // If the prefab has no Slide, setup stops here and the previous state is kept.
            currentSlide = InitSlide(index);
            if (currentSlide == null)
            {
                return;
            }

            content.transform.localPosition = new Vector3(-slideWidth * index, 0, 0);
            targetPosition = content.transform.localPosition;

            current = index;
            this.total = total;

            // With -1, LoadPrevAndNextSlide matches neither swap branch and simply creates both
            // neighbours.
            prev = -1;
            next = -1;
            prevSlide = null;
            nextSlide = null;
            sliding = false;
            docking = false;

            UpdateUI();

            LoadPrevAndNextSlide();
        }

        private void LoadPrevAndNextSlide()
        {
            // current equal to the old prev means one page back: the old current becomes next, the
            // old prev becomes current, and the old next is destroyed. The else branch mirrors
            // this for one page forward. If the page did not change, neither branch runs and the
            // existing non-null neighbours are kept.
            if (current == prev)
            {
                // swap current & nextSlide
                if(nextSlide != null)
                {
                    Destroy(nextSlide.gameObject);
                }
                nextSlide = currentSlide;
                currentSlide = prevSlide;
                prevSlide = null;
            }
            else if(current == next)
            {
                // swap current & prevSlide
                if (prevSlide != null)
                {
                    Destroy(prevSlide.gameObject);
                }
                prevSlide = currentSlide;
                currentSlide = nextSlide;
                nextSlide = null;
            }

            // Example: with total 3 and current 0, prev is -1 and no slide is built for it. With
            // current 2, next is 3, which is above total - 1 = 2, so none is built there either.
            prev = current - 1;
            next = current + 1;

            if (prevSlide == null && prev >= 0)
            {
                prevSlide = InitSlide(prev);
            }

            if (nextSlide == null && next <= total - 1)
            {
                nextSlide = InitSlide(next);
            }
        }

        public virtual void OnLeaveSlider()
        {
            if (AudioPlayer.instance != null)
            {
                AudioPlayer.instance.PlaySFX(0.7f);
            }

            if (FlowManager.instance != null)
            {
                FlowManager.instance.LeaveList();
            }
        }

        protected virtual void SlideBegan(Vector3 position)
        {
            if(sliding)
            {
                return;
            }

            sliding = true;
            effected = false;
            initPostion = content.transform.localPosition;
            slideStartPosition = position;
        }

        protected virtual void Slide(Vector3 position)
        {
            if(sliding)
            {
                if(!effected)
                {
                    // Screen.width / 10 is integer division; on a 1080-pixel-wide screen the drag
                    // must cover 108 pixels to fire OnSlideBegan. Dropping back under 54 pixels
                    // clears effected, so OnSlideBegan can fire again.
                    if(Mathf.Abs(slideStartPosition.x - position.x) >= Screen.width / 10)
                    {
                        effected = true;
                        OnSlideBegan();
                    }
                }
                else
                {
                    OnSlide();
                    if (Mathf.Abs(slideStartPosition.x - position.x) < Screen.width / 20)
                    {
                        effected = false;
                    }
                }

                // Content follows the pointer from its position at press time, scaled by
                // slideSacle, with y and z held at 0.
                content.transform.localPosition = new Vector3(initPostion.x, 0, 0) + new Vector3((position.x - slideStartPosition.x) * slideSacle, 0, 0);
            }
        }

        protected virtual void SlideEnded(Vector3 position)
        {
            if(!sliding)
            {
                return;
            }

            sliding = false;
            // check offset
            if (Mathf.Abs(slideStartPosition.x - position.x) > Screen.width / 10)
            {
                if (slideStartPosition.x > position.x && current < total - 1)
                {
                    current++;
                }
                else if (slideStartPosition.x < position.x && current > 0)
                {
                    current--;
                }
            }

            // This is raised even when the page did not change, so the sound, fade-in and
            // neighbour check still run.
            OnSlideEnded();
            // Example: current 2 with slideWidth 640 gives a target x of -1280.
            targetPosition = -current * (new Vector3(slideWidth, 0, 0));
            effected = false;
            docking = true;

            UpdateUI();
        }

        protected virtual Slide InitSlide(int index)
        {
            // The slide is created under content. If the prefab has no Slide component, this logs
            // and returns null.
            Slide slide = Instantiate(slidePrefab, content.transform).GetComponent<Slide>();
            if (slide == null)
            {
                Debug.Log("[SliderManager.InitSlide] slide init error.");
                return null;
            }

            slide.transform.localPosition = new Vector3(slideWidth * index, 0, 0);

            if (currentCategory != null)
            {
                // Slide.Initialize runs as a coroutine; it is given the ListButton type and the
                // page index.
                StartCoroutine(slide.Initialize(currentCategory, typeof(ListButton), index));
            }

            return slide;
        }

        protected virtual void UpdateUI()
        {
            // The arrows hide at the first and last page.
            prevIndicator.SetActive(current != 0);
            nextIndicator.SetActive(current != total - 1);
        }
    }
}
