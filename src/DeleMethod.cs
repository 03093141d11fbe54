/*
 * Declares a void delegate type taking a list of KeyModel and one KeyModel.
 */
using System.Collections.Generic;

namespace DormeRen
{
    public delegate void DeleMethod(List<KeyModel> listkeys, KeyModel key);
}
