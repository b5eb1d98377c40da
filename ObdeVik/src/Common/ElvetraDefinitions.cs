/*
 * Declares an empty internal class with no members or behavior.
 */
using System.Windows;
using System.Windows.Controls;

namespace ObdeVik.Common
{
    internal class ElvetraDefinitions
    {
    }
}
