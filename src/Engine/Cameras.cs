// Some game states name Engine.Cameras in a using directive; the camera types themselves live in Engine.
namespace Engine.Cameras
{
}
