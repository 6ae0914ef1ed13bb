/*
 * Themes the car scene once at start from the imageColor string on the game-mechanics object that
 * SuperScript returns. Each recognised value (red, orange or green) sets the skybox, the ground
 * texture, the two lights and which of the two car models is shown. It also gives the distance and
 * time icons and texts one shared tint.
 */
using UnityEngine;
using UnityEngine.UI;

public class AdaptivityManagerCar : MonoBehaviour
{
    public Texture lavaGround, lavaGroundBlack, greenGround;
    public Material groundMAT;
    public GameObject directionalLight, orangeLight, chillCar, lamboCar;
    public Material orangeSkyBox, defaultSkyBox;
    public Image distanceImage, timeImage;
    public Text distanceText, timeText;

    private SuperScript superScript;
    private GameMechanics gameMechanics;

    // Start is called before the first frame update
    void Start()
    {
        // Needs a scene object named SuperScript that carries this component; GameObject.Find
        // returns null otherwise, and the next call throws.
        superScript = GameObject.Find("SuperScript").GetComponent<SuperScript>();
        gameMechanics = superScript.getGameMechanics();
        // Comparison is exact and case-sensitive; any other value, null included, matches no
        // branch and leaves the scene as authored.
        if (gameMechanics.imageColor == "red"){
            RenderSettings.skybox = orangeSkyBox;
            // groundMAT is a material asset shared by every renderer using it, so swapping its
            // texture reskins all of them at once.
            groundMAT.mainTexture = lavaGround;
            directionalLight.SetActive(true);
            orangeLight.SetActive(true);
            chillCar.SetActive(false);
            lamboCar.SetActive(true);
            distanceImage.color = new Color(250f / 255f, 113f / 255f, 4f / 255f, 1f);
            distanceText.color = new Color(250f / 255f, 113f / 255f, 4f / 255f, 1f);
            timeText.color = new Color(250f / 255f, 113f / 255f, 4f / 255f, 1f);
            timeImage.color = new Color(250f / 255f, 113f / 255f, 4f / 255f, 1f);
        }
        else if (gameMechanics.imageColor == "orange"){
            RenderSettings.skybox = orangeSkyBox;
            groundMAT.mainTexture = lavaGroundBlack;
            directionalLight.SetActive(false);
            orangeLight.SetActive(true);
            chillCar.SetActive(false);
            lamboCar.SetActive(true);
            distanceImage.color = new Color(1f, 1f, 0f, 1f);
            distanceText.color = new Color(1f, 1f, 0f, 1f);
            timeText.color = new Color(1f, 1f, 0f, 1f);
            timeImage.color = new Color(1f, 1f, 0f, 1f);
        }  
        else if (gameMechanics.imageColor == "green"){
            RenderSettings.skybox = defaultSkyBox;
            groundMAT.mainTexture = greenGround;
            directionalLight.SetActive(true);
            orangeLight.SetActive(false);
            chillCar.SetActive(true);
            lamboCar.SetActive(false);
            distanceImage.color = new Color(0.1582854f, 0.9150943f, 0.06474723f, 1f);
            distanceText.color = new Color(0.1582854f, 0.9150943f, 0.06474723f, 1f);
            timeText.color = new Color(0.1582854f, 0.9150943f, 0.06474723f, 1f);
            timeImage.color = new Color(0.1582854f, 0.9150943f, 0.06474723f, 1f);
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
