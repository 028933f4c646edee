// Imported by Harpooner, Exploder and Pig; nothing in it is used.
namespace Run {
}
