/*
 * Copies the scene background from SceneManagementInterface onto both the UI image and the sprite
 * renderer. In ending mode it also shows the end roll with the morning image on the gray layer.
 */
using UnityEngine;
using UnityEngine.UI;

public class Canvas_back_ground : MonoBehaviour
{
    [SerializeField]
    private Image back_image;
    [SerializeField]
    private Image gray_image;

    [SerializeField]
    private SpriteRenderer back_renderer;

    [SerializeField]
    private GameObject endroll_object;

    void Awake()
    {
    }
    void Start()
    {
        if(back_image.sprite == null)
        {
            SetBackGround();
        }

        if (PlayerInterface.IsPlayEndingMode())
        {
            endroll_object.SetActive(true);
            gray_image.sprite = SceneManagementInterface.GetBackMorningImage();
        }

        SetBackGround();
    }
    private void OnEnable()
    {
    }

    private void SetBackGround()
    {
        if (SceneManagementInterface.GetBackImage() != null)
        {
            back_image.sprite = SceneManagementInterface.GetBackImage();
            back_renderer.sprite = SceneManagementInterface.GetBackImage();
        }


        // With no background image, both UI layers are turned off; the sprite renderer keeps
        // whatever sprite it had.
        if (SceneManagementInterface.GetBackImage() == null)
        {
            gray_image.enabled = false;
            back_image.enabled = false;
        }
    }


}
