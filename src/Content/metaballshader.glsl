// Pixel shader of the metaballshader effect, for MonoGame's OpenGL platform. SpriteBatch's own
// vertex shader stays in use: the names below are the varyings it writes and the sampler in
// texture unit 0 that SpriteBatch sets. The lens the game's shader drew is not known; this pass
// only lets the water through: black, where no water was drawn, comes out fully transparent.
#ifdef GL_ES
precision mediump float;
precision mediump int;
#endif
uniform sampler2D ps_s0;
varying vec4 vFrontColor;
varying vec4 vTexCoord0;
void main()
{
	vec4 color = texture2D(ps_s0, vTexCoord0.xy) * vFrontColor;
	gl_FragColor = vec4(color.rgb, max(color.r, max(color.g, color.b)));
}
