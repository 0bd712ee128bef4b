/*
 * Converts the assigned terrain into flat-shaded meshes at Start and builds a child object for
 * each one, using the given vertex-color material. Nothing happens when no terrain is set, and
 * messages from the generator are logged as warnings.
 */
using UnityEngine;
using VacuumShaders.FlatMeshGenerator;

[AddComponentMenu("VacuumShaders/Flat Mesh Generator/Example/Runtime Flat Terrain")]
public class Runtime_FlatTerrain : MonoBehaviour
{
    public Terrain targetTerrain;
    public FlatTerrainOptions flatOptions;
    public Material vertexColorMaterial;

    void Start()
    {

        if(targetTerrain == null)
        {
            return;
        }

        Mesh[] meshFromTerrain = null;

        FlatMeshGenerator.CONVERTION_INFO[] convertionInfo;
        string[] messages;

        //Convert terrain to meshes
        meshFromTerrain = FlatMeshGenerator.GenerateFlatTerrain(targetTerrain, out convertionInfo, out messages, flatOptions);

        //------ERROR--------
        //Print error/warning messages
        if (messages != null)
        {
            // Every message is logged as a warning, whatever its kind.
            for(int i = 0; i < messages.Length; i++)
            Debug.LogWarning(messages[i]);
        }


        //-------SUCCES-------
        //Assign object that will be instantiated from script
        if (meshFromTerrain != null)
        {
            for (int i = 0; i < meshFromTerrain.Length; i++)
            {
                // Each mesh gets its own child named after it, placed at zero local position, so
                // its vertices are laid out relative to this object's transform.
                GameObject newObject = new GameObject(meshFromTerrain[i].name);

                newObject.AddComponent<MeshFilter>().sharedMesh = meshFromTerrain[i];
                newObject.AddComponent<MeshRenderer>().sharedMaterial = vertexColorMaterial;

                newObject.transform.parent = gameObject.transform;
                newObject.transform.localPosition = Vector3.zero;
            }            
        }
    }
}
