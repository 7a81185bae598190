/*
 * Empty Unity component: it declares no fields, methods or behaviour.
 */
using UnityEngine;

public class MakeSpriteBW : MonoBehaviour 
{
}
