// Stand-in for the blob-shadow library's SimpleBlobShadow: a shadow under its object; nothing is drawn.
using UnityEngine;

public class SimpleBlobShadow : MonoBehaviour
{
}
