// Sprite: texture x vertex colour x Color, alpha x Alpha (ps_uniforms 0 and 1).
uniform vec4 ps_uniforms[2];
uniform sampler2D ps_s0;
varying vec4 vColor;
varying vec2 vTexCoord;

void main()
{
	gl_FragColor = texture2D(ps_s0, vTexCoord) * vColor * vec4(ps_uniforms[0].xyz, ps_uniforms[1].x);
}
