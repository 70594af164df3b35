/*
 * Imports XML serialization namespaces but declares no members.
 */
using UnityEngine;
using System.Xml.Serialization;
using System.Xml.Schema;

public class XMLVariableConverter {
	
}
