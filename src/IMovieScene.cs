/*
 * A part of the intro movie that can be played.
 */
public interface IMovieScene {
	void PlayMovie();
}
