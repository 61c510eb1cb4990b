/*
 * Holds a GoogleAccount and a TextMesh as public fields, and has no behaviour of its own.
 */
using UnityEngine;

public class GmailAccount : MonoBehaviour
{
    public GoogleAccount Account;
    public TextMesh Text;
}
