/*
 * Holds key, IV and signature strings set on a scene object, and exposes the most recently woken
 * instance statically.
 */
using UnityEngine;

public class CryptKeys : MonoBehaviour
{
	private static CryptKeys instance_;
	
	public string CRYPT_KEY = string.Empty;
	
	public string CRYPT_IV = string.Empty;
	
	public string CRYPT_SIGN = string.Empty;
	
	public string CRYPT_SIGN_NAME = string.Empty;
	
	void Awake ()
	{
		instance_ = this;
	}
	
	public static CryptKeys Instance(){
		return instance_;
	}
}
