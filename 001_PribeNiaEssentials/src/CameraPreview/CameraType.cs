/*
 * Selects which device camera to use, rear or front.
 */
using Plugin.Media;
using Plugin.Media.Abstractions;

namespace PribeNia.Essentials.CameraPreview
{
    public enum CameraType
    {
        Rear,
        Front
    }
}
