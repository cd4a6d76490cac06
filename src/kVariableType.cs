/*
 * Tags five kinds of variable value, numbered 0 to 4 by order.
 */
using UnityEngine;

public enum kVariableType
{
	VariableTypeInt,
	VariableTypeFloat,
	VariableTypeString,
	VariableTypeVector3,
	VariableTypeGameObject
}
