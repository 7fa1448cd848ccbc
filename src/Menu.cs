/*
 * Drives one UI screen through its Animator. The IsOpen flag is stored as the animator bool, and
 * the screen's children are shown or hidden to match it. Each frame, the CanvasGroup only takes
 * input while the animator is in the Open state.
 */
using UnityEngine;

public class Menu : MonoBehaviour
{
    private Animator _anim;
    private CanvasGroup _canv;
    private bool _isOpen;

    public bool IsOpen
    {
        // Reads the animator parameter, not _isOpen, so the value reflects what the animator
        // currently holds.
        get { return _anim.GetBool("IsOpen"); }
        set
        {
            _anim.SetBool("IsOpen", value);
            _isOpen = value;
            // Runs after _isOpen is updated, because Activate branches on that field.
            Activate();
        }
    }

    public void Awake()
    {
        _anim = GetComponent<Animator>();
        _canv = GetComponent<CanvasGroup>();

        // Zero offsets make the panel fill its anchor rectangle exactly.
        RectTransform rectTransform = GetComponent<RectTransform>();
        rectTransform.offsetMax = new Vector2(0.0f, 0.0f);
        rectTransform.offsetMin = new Vector2(0.0f, 0.0f);
    }

    public void Update()
    {
        AnimatorStateInfo asi = _anim.GetCurrentAnimatorStateInfo(0);

        // Any layer-0 state other than Open, including transitions, leaves the panel
        // non-interactive and transparent to raycasts.
        if (!asi.IsName("Open"))
        {
            _canv.interactable = _canv.blocksRaycasts = false;
        }
        else
        {
            _canv.interactable = _canv.blocksRaycasts = true;
        }
    }

    public void Activate()
    {
        if(_isOpen)
        {
            foreach(Transform child in this.transform)
            {
                child.gameObject.SetActive(true);
            }
        }
        else
        {
            foreach (Transform child in this.transform)
            {
                // Closing hides every child except the one named AUnlockedTreasure, which keeps
                // whatever active state it had.
                if (child.name != "AUnlockedTreasure")
                {
                    child.gameObject.SetActive(false);
                }
            }
        }
            
    }
}
