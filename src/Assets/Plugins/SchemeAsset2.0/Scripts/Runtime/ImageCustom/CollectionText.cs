/*
 * A component that stores only a chapter index, CharpterIndex.
 */
using UnityEngine;

//章节的"Reward"文字
public class CollectionText : MonoBehaviour
{
    public int CharpterIndex;
}
