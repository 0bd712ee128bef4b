using UnityEngine;
using VacuumShaders.FlatMeshGenerator;

[AddComponentMenu("VacuumShaders/Flat Mesh Generator/Example/Runtime Flat Mesh")]
public class Runtime_FlatMesh : MonoBehaviour
{
    public FlatMeshOptions flatOptions;
    public Material vertexColorMaterial;


    void Start ()
    {
        //Check if object has mesh      
        Mesh meshFromObject = null;
        // The MeshFilter is checked first. The SkinnedMeshRenderer is used only when no MeshFilter
        // mesh is found.
        MeshFilter meshFilter = GetComponent<MeshFilter>();
        SkinnedMeshRenderer skinnedMeshRenderer = GetComponent<SkinnedMeshRenderer>();

        if (meshFilter != null)
        {
            meshFromObject = meshFilter.sharedMesh;
        }

        if(meshFromObject == null && skinnedMeshRenderer != null)
        {
            meshFromObject = skinnedMeshRenderer.sharedMesh;
        }


        //Break execution if object doesn't have any mesh
        if (meshFromObject == null)
        {
            return;
        }  


        //-------------------------------------------
        //              GENERATE FLAT MESH
        //-------------------------------------------

        
        //Create object that will be flat
        Mesh flatMesh = null;

        // Filled by the generator. Only messages are used below.
        FlatMeshGenerator.CONVERTION_INFO[] convertionInfo;
        string[] messages;

        //Generate Flat mesh
        flatMesh = FlatMeshGenerator.GenerateFlatMesh(GetComponent<Renderer>(), out convertionInfo, out messages, flatOptions);


        //------ERROR--------
        //Print error/warning messages
        if (messages != null)
        {
            for (int i = 0; i < messages.Length; i++)
            {
                Debug.Log(messages[i]);
            }
        }


        //-------SUCCES-------
        //Apply Custom material and Assign Flat Mesh to detected MeshFilter or SkinnedMeshRenderer
        if (flatMesh != null)
        {
            if (meshFilter != null)
            {
                // The flat mesh goes back to whichever component supplied the source, with
                // MeshFilter taking precedence.
                meshFilter.sharedMesh = flatMesh;
            }
            else if (skinnedMeshRenderer != null)
            {
                skinnedMeshRenderer.sharedMesh = flatMesh;
            }

            // Every material slot is replaced by a single vertex-colour material, so the renderer
            // ends up with exactly one slot.
            GetComponent<Renderer>().sharedMaterials = new Material[1] { vertexColorMaterial };
        }   
    }   
}
