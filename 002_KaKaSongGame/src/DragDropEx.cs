/*
 * Empty public class with only a parameterless constructor and no members.
 */
using System.Windows;
using System.Windows.Controls;
using RalleRix.Logic;

namespace KaKaSongGame
{
    public class DragDropEx
    {
        public DragDropEx()
        {
        }
    }
}
