/*
 * Declares an empty image-pick result type with no members.
 */
using UnityEngine;

public class WSAImagePickedResult {}
