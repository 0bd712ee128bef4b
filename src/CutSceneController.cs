/*
 * Runs the opening camera shot. On Start it places the cut-scene camera at camPos and hands it to
 * GamePlay. On quest 0 it only slows time to half speed. Otherwise the camera orbits camLookAt,
 * and after cutSceneTime seconds control returns and the game starts. ArrowCam, called from
 * outside, plays a slow-motion shot from an arrow's camera and then switches to the camera under
 * the object tagged cutSceneDead.
 */
using UnityEngine;
using System.Collections;

public class CutSceneController : MonoBehaviour
{
    public static CutSceneController ins;
    public Transform camPos;
    public Transform camLookAt;
    public GameObject cutSceneCam;
   
    public GameObject ArcherDummy;
	public GameObject Archer;



    [SerializeField]
    float cutSceneTime = 5f;

    [SerializeField]
    float camRotationSpeed = 10;
    public void Awake()
    {
        ins = this;
    }

    
    
	void Start ()
	{ 
		cutSceneCam.transform.position = camPos.position;
		cutSceneCam.transform.rotation = camPos.rotation;
		
        GamePlay.ins.iCamSwitchOff(cutSceneCam);
        
        if (GamePlay._questNo == 0)
			Time.timeScale = 0.50f;
		else
		{
            cutSceneCam.GetComponent<RotateCameraAround>().ObjectLookAt = camLookAt;
            cutSceneCam.GetComponent<RotateCameraAround>().speed = camRotationSpeed;
        
            StartCoroutine (CutScenePreview());
		}
	}
	
	void Update ()
	{
        
    }

    IEnumerator CutScenePreview()
    {
        yield return new WaitForSeconds(cutSceneTime);
        GamePlay.ins.iCamSwitchOn(cutSceneCam);
        GamePlay.ins.StartGame();
    }

    IEnumerator StartingCutScene()
	{
		// Takes the first BulletShotC found, so an arrow with a child Camera must already exist.
		BulletShotC arrow = FindObjectOfType(typeof(BulletShotC)) as BulletShotC;
		
		CamSwitch (cutSceneCam, arrow.GetComponentInChildren<Camera>().gameObject);
		// At 0.35 scale the scaled 4.5 s wait below lasts about 12.9 real seconds.
		Time.timeScale = 0.35f;
		Destroy (ArcherDummy,0.5f);
		
		
		yield return new WaitForSeconds(4.5f);
		
		Time.timeScale = 1.0f;
		
		GameObject db = GameObject.FindGameObjectWithTag("cutSceneDead");
		
		GamePlay.ins.iCamSwitchOn(db.GetComponentInChildren<Camera>().gameObject);
		GamePlay.ins.StartGame();
	}
	
	public void CamSwitch(GameObject camOff, GameObject camOn)
	{
		camOff.SetActive (false);
		camOn.SetActive (true);
	}
	
    public void ArrowCam()
    {
        StartCoroutine (StartingCutScene ());
    }
}
