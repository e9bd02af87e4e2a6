/*
 * Lets the user fill a row of image slots from the device gallery and paint the chosen image as a
 * decal. Pressing an empty slot opens the gallery picker and stores the loaded texture for that
 * slot. Pressing a filled slot makes its texture the brush decal, locks the skin maker camera and
 * shows the brush. Sliders set the decal's radius and angle, and an apply button calls the hit
 * script's ApplyMyDecal. On disable, the brush is reset and every loaded texture is destroyed,
 * which empties the slots again.
 */
using UnityEngine;
using UnityEngine.UI;
using PaintIn3D;
using NativeGalleryNamespace;

public class GalImgPaintWorks : MonoBehaviour
{
    [Header("Gallery Images Items :")]
    [SerializeField]
    Texture2D DefaultGalImgButtsTexture;
    Texture2D[] AllGalleryImages;

    [SerializeField]
    GameObject ThisBrush;
    [SerializeField]
    P3dPaintDecal ThisBrushDecalScript;
    [SerializeField]
    P3dHitScreen ThisBrushHitScript;
    [SerializeField]
    Slider RadiusSlider;
    [SerializeField]
    Slider AngleSlider;
    [SerializeField]
    Button[] GalImgsButtons;
    [SerializeField]
    Outline[] GalImgsButtsOutlines;
    [SerializeField]
    Image[] GalImgButtsImages;
    [SerializeField]
    Button GalImgApplyButton;

    /// <summary>
    /// Runs parallel to the slot buttons: an entry becomes true once a gallery texture is loaded
    /// for that slot, which switches the slot's click from picking an image to painting with it.
    /// </summary>
    bool[] GalImgsButtonFilled;
    int CurrGalImgIndex;



    [SerializeField]
    GameObject AdjustmentsMenuObj;
    [SerializeField]
    SkinMakerMenu ParentSkinMakerMenuScript;



    void OnEnable()
    {

    }

    void OnDisable()
    {
        ResetBrush();
        DestroyProceduralTextures();
    }

    // Start is called before the first frame update
    void Start()
    {
        int ArrayLength = GalImgsButtons.Length;
        for (int i = 0; i < ArrayLength; i++)
        {
            int NewIndex = i;
            GalImgsButtons[i].onClick.AddListener(() => FillOrApplyGalImg(NewIndex));
        }

        foreach (Image GalImgButt in GalImgButtsImages) {
            GalImgButt.material.mainTexture = DefaultGalImgButtsTexture;
        }

        // Both arrays are sized from the button count, so the button, outline and image arrays
        // must all have the same length.
        AllGalleryImages = new Texture2D[ArrayLength];
        GalImgsButtonFilled = new bool[ArrayLength];

        RadiusSlider.onValueChanged.AddListener((value) => ResizeMyGalImg());
        AngleSlider.onValueChanged.AddListener((value) => RotateMyGalImg());

        GalImgApplyButton.onClick.AddListener(() => ApplyMyGalImg());
    }


    void ResizeMyGalImg()
    {
        ThisBrushDecalScript.Radius = RadiusSlider.value;
    }
    void RotateMyGalImg()
    {
        ThisBrushDecalScript.Angle = AngleSlider.value;
    }
    void ApplyMyGalImg()
    {
        ThisBrushHitScript.ApplyMyDecal();
    }


    void SetGalImgBrush(int NewGalImgIndex)
    {
        GalImgsButtsOutlines[CurrGalImgIndex].enabled = false;


        CurrGalImgIndex = NewGalImgIndex;


        ThisBrushDecalScript.Texture = AllGalleryImages[CurrGalImgIndex];
        ParentSkinMakerMenuScript.LockCamRotation();

        ThisBrush.SetActive(true);


        GalImgsButtsOutlines[CurrGalImgIndex].enabled = true;


    }

    void PickImage(int NewButtonIndex)
    {
        // Caps the loaded image so that its larger side is at most 1024 pixels.
        int maxSize = 1024;
        NativeGallery.GetImageFromGallery((path) => {
            // A null path means no image was picked, and the slot stays empty.
            if (path != null)
            {
                // Create Texture from selected image
                Texture2D texture = NativeGallery.LoadImageAtPath(path, maxSize);
                if (texture == null)
                {
                    Debug.Log("Couldn't load texture from " + path);
                    return;
                }

                // The texture is stored before the flag is set, so a slot is marked filled only
                // once it holds a loaded texture.
                AllGalleryImages[NewButtonIndex] = texture;
                GalImgButtsImages[NewButtonIndex].material.mainTexture = texture;

                GalImgsButtons[NewButtonIndex].gameObject.SetActive(false);
                GalImgsButtons[NewButtonIndex].gameObject.SetActive(true);

                GalImgsButtonFilled[NewButtonIndex] = true;
            }
        }, "", "image/*");
    }

    void FillOrApplyGalImg(int NewButtIndex)
    {
        // A filled slot never reaches PickImage, so a stored texture is replaced only after
        // DestroyProceduralTextures has cleared it.
        if (GalImgsButtonFilled[NewButtIndex])
        {
            SetGalImgBrush(NewButtIndex);
        }
        else if(!GalImgsButtonFilled[NewButtIndex])
        {
            PickImage(NewButtIndex);
        }
    }




    public void ResetBrush()
    {
        GalImgsButtsOutlines[CurrGalImgIndex].enabled = false;
        CurrGalImgIndex = 0;

        AdjustmentsMenuObj.SetActive(false);
        ThisBrush.SetActive(false);
    }
    private void DestroyProceduralTextures()
    {
        int ArrayLength = AllGalleryImages.Length;
        for (int i = 0; i < ArrayLength; i++)
        {
            // Only filled slots are touched: the texture is destroyed, the slot is marked empty
            // and its button goes back to the default texture, so the next click asks for a new
            // image.
            if (AllGalleryImages[i])
            {
                Destroy(AllGalleryImages[i]);
                AllGalleryImages[i] = null;
                GalImgsButtonFilled[i] = false;
                GalImgButtsImages[i].material.mainTexture = DefaultGalImgButtsTexture;
            }
        }

    }
}
