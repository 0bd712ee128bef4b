using UnityEngine;
using VacuumShaders.FlatMeshGenerator;

[AddComponentMenu("VacuumShaders/Flat Mesh Generator/Example/Runtime Mesh Combine")]
public class Runtime_MeshCombine : MonoBehaviour
{
    public Transform meshfilterCollection;
    public FlatMeshOptions flatOptions;
    public Material vertexColorMaterial;

    void Start()
    {
        //-------ERROR--------

        FlatMeshGenerator.COMBINE_INFO combineError = FlatMeshGenerator.CanBeMeshesCombined(meshfilterCollection);

        //Break execution if there is comibine error
        if(combineError != FlatMeshGenerator.COMBINE_INFO.GET_FLAT)
        {
            // Any result other than GET_FLAT stops here, so nothing is generated or added.
            Debug.LogError(combineError.ToString());
            return;
        }



        //-------GENERATE FLAT COMBINED MESH SUCCES-------   

        //Create object that will be assigned as combined mesh
        Mesh combinedMesh = null;

        FlatMeshGenerator.CONVERTION_INFO[] convertionInfo;
        string[] messages;

        //Generate Flat mesh
        combinedMesh = FlatMeshGenerator.GenerateFlatMeshesAndThenCombine(meshfilterCollection, out convertionInfo, out messages, flatOptions);


        //-------MESSAGES STATE-------
        //Print error/warning messages
        if (messages != null)
        {
            for (int i = 0; i < messages.Length; i++)
            {
                // convertionInfo is read at the messages index, so the two arrays must line up
                // entry for entry. Only entries that did not reach GET_FLAT are logged.
                if (convertionInfo[i] != FlatMeshGenerator.CONVERTION_INFO.GET_FLAT) Debug.LogWarning(messages[i]);                
            }
        }


        //-------SUCCES-------
        //Create a new object with flat mesh on it
        if (combinedMesh != null)
        {
            // The combined mesh goes on this object itself rather than on a new child.
            gameObject.AddComponent<MeshFilter>().sharedMesh = combinedMesh;
            gameObject.AddComponent<MeshRenderer>().sharedMaterial = vertexColorMaterial;
        }      
    }
  
}
